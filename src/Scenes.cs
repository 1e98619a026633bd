/*
 * Declares an empty class that has no members.
 */
namespace CryptoKing
{
    public class Scenes
    {
    }
}
