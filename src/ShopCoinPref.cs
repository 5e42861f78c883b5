public class ShopCoinPref
{
    public class Item
    {
        public string price;
    }

    // The coin shop's items, in the order of the coin product SKUs, each priced as the store shows it.
    public static ShopCoinPref bio = new ShopCoinPref();

    public Item[] items =
    {
        new Item { price = "$0.99" },
        new Item { price = "$1.99" },
        new Item { price = "$2.99" },
        new Item { price = "$4.99" },
        new Item { price = "$5.99" },
        new Item { price = "$6.99" },
        new Item { price = "$8.99" },
        new Item { price = "$9.99" },
        new Item { price = "$13.99" },
        new Item { price = "$14.99" },
        new Item { price = "$19.99" },
        new Item { price = "$20.99" },
        new Item { price = "$29.99" },
        new Item { price = "$39.99" },
        new Item { price = "$59.99" },
        new Item { price = "$79.99" },
        new Item { price = "$89.99" },
        new Item { price = "$119.99" }
    };
}
