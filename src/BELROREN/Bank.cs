using UnityEngine;

namespace BELROREN
{
    /// <summary>
    /// The player's money. The balance is loaded in Awake and saved on every change.
    /// </summary>
    public class Bank : MonoBehaviour
    {
        public const string PREFS_MONEY = "money";

        public static System.Action<long> MoneyValueChanged;
        public static void SendMoneyValueChangedEvent(long newValue)
        {
            if (MoneyValueChanged != null)
            {
                MoneyValueChanged(newValue);
            }
        }

        private static Bank s_instance;
        public static Bank Instance
        {
            get { return s_instance; }
        }

        private long m_money;
        public long Money
        {
            get { return m_money; }
        }

        private void Awake()
        {
            s_instance = this;
            m_money = PlayerPrefsExtension.GetLong(PREFS_MONEY, 0);
        }

        public void AddMoney(long amount)
        {
            SetMoney(m_money + amount);
        }

        /// <summary>
        /// Takes the cost when the balance covers it; otherwise nothing changes.
        /// </summary>
        public bool Purchase(long cost)
        {
            if (m_money >= cost)
            {
                SetMoney(m_money - cost);
                return true;
            }
            return false;
        }

        private void SetMoney(long money)
        {
            m_money = money;
            PlayerPrefsExtension.SetLong(PREFS_MONEY, m_money);
            SendMoneyValueChangedEvent(m_money);
        }
    }
}
