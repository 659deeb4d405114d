// Stand-in for the outline-rendering component that the explorer's targets carry (an outside package's
// script, compiled with the project's own). Nothing is drawn: it keeps the width it is given.
using UnityEngine;

namespace Explorer
{
    public class Outline : MonoBehaviour
    {
        public float OutlineWidth { get; set; }
    }
}
