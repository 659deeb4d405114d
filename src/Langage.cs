/// <summary>
/// Enumerates two language choices, English and Japanese, as values 0 and 1.
/// </summary>
public enum Langage
{
    English,
    Japanese,
}
