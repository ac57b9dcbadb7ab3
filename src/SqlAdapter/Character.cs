/*
 * The server's character record; InStation says whether the character is docked.
 */
namespace SqlAdapter
{
    public class Character
    {
        public bool InStation { get; set; }
    }
}
