using Core.Loading;

namespace GameState
{
    /// <summary>
    /// The player's balance, kept in the preferences.
    /// </summary>
    public static class CurrencyHelper
    {
        public static int GetCurrencyAmount() => PlayerPreferences.currency;

        public static void AddCurrency(int amount) => PlayerPreferences.currency += amount;

        /// <summary>
        /// Pays the cost when the balance covers it; otherwise nothing changes and false is returned.
        /// </summary>
        public static bool PayCurrency(int cost)
        {
            if (cost > PlayerPreferences.currency)
            {
                return false;
            }

            PlayerPreferences.currency -= cost;
            return true;
        }
    }
}
