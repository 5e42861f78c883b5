// Stand-in for the OpenIAB plug-in's purchase and inventory records.
namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; set; }

        public override string ToString()
        {
            return "Purchase " + Sku;
        }
    }

    public class Inventory
    {
    }
}
