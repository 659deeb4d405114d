/*
 * Names two choices of save location, PersistentDataPath and DataPath, as enum values 0 and 1.
 */
namespace BayatGames.SaveGameFree
{
    public enum SaveGamePath
    {
        PersistentDataPath,
        DataPath,
    }
}
