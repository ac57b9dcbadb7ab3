/*
 * A stack in station storage: an item name and how many.
 */
namespace SqlAdapter
{
    public class CommonItem
    {
        public string ItemName { get; set; }

        public int Count { get; set; }
    }
}
