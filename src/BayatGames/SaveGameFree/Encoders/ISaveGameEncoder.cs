/*
 * Declares a pair of string transforms, Encode and Decode, each taking a password.
 */
namespace BayatGames.SaveGameFree.Encoders
{
    public interface ISaveGameEncoder
    {
        string Encode(string input, string password);

        string Decode(string input, string password);
    }
}
