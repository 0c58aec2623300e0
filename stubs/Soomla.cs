// Stand-in for the Soomla store SDK (store and billing), which can't be had here: the game's currencies and
// their balances, kept in memory from 0. Nothing is ever bought; no purchase is answered paid.
using System.Collections.Generic;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
    }

    public class VirtualCurrency
    {
        public string Name;
        public string Description;
        public string ItemId;

        public VirtualCurrency(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.Currencies = new List<VirtualCurrency>(storeAssets.GetCurrencies());
        }
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
    }

    public static class StoreInventory
    {
        static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId)
        {
            return balances.TryGetValue(itemId, out int balance) ? balance : 0;
        }

        public static void GiveItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) + amount; }
        public static void TakeItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) - amount; }
    }
}
