/*
 * Read-only product listing with id, display name, description and price, where the price is kept
 * as a string and not as a number.
 */
namespace Engine.IAP
{
    public class IAPProductStruct
    {
        public IAPProductStruct(string id, string name, string description, string price)
        {
            Id = id;
            Name = name;
            Description = description;
            Price = price;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Price { get; private set; }
    }
}
