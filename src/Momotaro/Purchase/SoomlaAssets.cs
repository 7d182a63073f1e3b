/*
 * Declares the store economy handed to Soomla through IStoreAssets: one virtual currency, two
 * currency packs that each grant one coin for a market purchase priced at 120, one empty category
 * and no virtual goods. ItemData matches its buttons to these packs by ItemId and compares
 * completed purchases against BUY_OF_COIN_120 and BUY_OF_COIN_120_2.
 */
using Soomla.Store;
using System.Collections.Generic;

namespace jp.co.Fentatro.Momotaro.Purchase
{
    /// <summary>
    /// You can use this class to define your application's economy. Preferably use it with the editor.
    /// For more info see <see cref="Soomla.Store.IStoreAssets"/>.
    /// <see cref="Soomla.Store.IStoreAssets"/>
    /// </summary>
    public class SoomlaAssets : IStoreAssets
    {
        /// <summary>
        /// These item id constants repeat the literal ids passed to the constructors below. Both
        /// must change together, or comparisons by ItemId stop matching.
        /// </summary>
        public const string CURRENCY_COINS_ITEM_ID = "currency_coins";
        public const string BUY_OF_COIN_120_ITEM_ID = "buy_of_coin_120";
        /// <summary>
        /// Product ids are the identifiers the market uses for each pack, and they are passed to
        /// PurchaseWithMarket.
        /// </summary>
        public const string BUY_OF_COIN_120_PRODUCT_ID = "YOUR_PRODUCT_ID_01";
        public const string BUY_OF_COIN_120_ITEM_ID_2 = "buy_of_coin_120_2";
        public const string BUY_OF_COIN_120_PRODUCT_ID_2 = "YOUR_PRODUCT_ID_02";

        /** Virtual Currencies **/

        public static VirtualCurrency CURRENCY_COINS = new VirtualCurrency("Coins", string.Empty, "currency_coins");

        /** Virtual Currency Packs **/

        public static VirtualCurrencyPack BUY_OF_COIN_120 = new VirtualCurrencyPack("青のお香×1",
            "敵がたくさん出現します。", 
            "buy_of_coin_120", 
            1, 
            "currency_coins",
            new PurchaseWithMarket(BUY_OF_COIN_120_PRODUCT_ID, 120)
        );
        /// <summary>
        /// Matches the first pack in amount, currency and price, and differs only in its texts,
        /// item id and product id.
        /// </summary>
        public static VirtualCurrencyPack BUY_OF_COIN_120_2 = new VirtualCurrencyPack("赤のお香×1", 
            "２週目以降、倒す敵の数が半分になります。", 
            "buy_of_coin_120_2", 
            1, 
            "currency_coins",
            new PurchaseWithMarket(BUY_OF_COIN_120_PRODUCT_ID_2, 120)
        );

        /** Virtual Goods **/

        /** Virtual Categories **/
        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("General", new List<string>());


        public int GetVersion() {
            return 0;
        }

        /** IStoreAssets Methods **/

        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[] { CURRENCY_COINS };
        }

        public VirtualCurrencyPack[] GetCurrencyPacks() {
            // ItemData searches StoreInfo.CurrencyPacks for its ItemId, so a button only finds a
            // pack listed here.
            return new VirtualCurrencyPack[] { BUY_OF_COIN_120, BUY_OF_COIN_120_2 };
        }

        public VirtualGood[] GetGoods()
        {
            // Returns an empty array rather than null, since the economy has no goods.
            return new VirtualGood[0];
        }

        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[] { GENERAL_CATEGORY };
        }
    }
}
