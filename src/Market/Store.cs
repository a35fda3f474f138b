/*
 * Persistent singleton that owns the game's currencies and tickets, runs purchases and saves all
 * holdings to a JSON file. Awake keeps the first instance, builds m_tickets from the inspector
 * arrays and loads the save file; Start then wires up OpenIAB through IAPListener. Each buy method
 * builds a transaction and attaches callbacks to its Success event. It then hands the transaction
 * to Buy, which adds a saving handler and executes it, and finally saves again. The file also
 * defines the skater, skateboard and power-up ticket types and the transaction subclasses that
 * price or reward them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OnePF;
using SimpleJSON;
using System.IO;

namespace Market
{
    /// <summary>
    /// Only the first Store to wake survives. Every static caller goes through Instance, which
    /// stays null until that Awake has run.
    /// </summary>
    public class Store : MonoBehaviour
    {
        private static Store s_instance = null;

        /// <summary>
        /// These inspector catalogues are searched by the Find*Ticket methods. Initialize also
        /// appends them to m_tickets, so the same objects are saved and loaded under their Id.
        /// </summary>
        [SerializeField] private TicketSkater[] m_skaters;
        [SerializeField] private TicketSkateboard[] m_skateboards;
        [SerializeField] private TicketPowerUpUpgrade[] m_powerUps;

        /// <summary>
        /// Raised once per restored SKU in OnTransactionRestored, including SKUs that match no
        /// ticket, not once per restore run.
        /// </summary>
        public event Action restoreTransactionSucceded;

        [SerializeField] protected string m_androidKey;
        [SerializeField] protected string m_iosKey;
        /// <summary>
        /// A relative file name that Read and Save combine with Application.persistentDataPath.
        /// </summary>
        [SerializeField] protected string m_filePath;
        /// <summary>
        /// Written into the save file and compared on load; a file whose "Key" entry differs is
        /// ignored entirely.
        /// </summary>
        [SerializeField] protected string m_key;
        [SerializeField] private Currency[] m_currencies;
        [SerializeField] private Ticket[] m_items;
        /// <summary>
        /// The general m_items followed by the three catalogues. It is null until Initialize runs,
        /// and every lookup by id, Read and Save walks this list.
        /// </summary>
        protected List<Ticket> m_tickets;
        /// <summary>
        /// Set to the current time in Initialize and replaced by the saved value when Read finds a
        /// matching file.
        /// </summary>
        private DateTime m_rewardDate;
        /// <summary>
        /// Guards Read and Save so that neither runs before Initialize has built m_tickets.
        /// </summary>
        private bool m_initialized;

        //Buy Methods
        public TicketSkater FindSkaterTicket(eSkaterType pType)
        {
            // Linear search that returns the first catalogue entry of the given type, or null if
            // none matches.
            foreach (TicketSkater t in m_skaters)
            {
                if (t.skaterType == pType)
                {
                    return t;
                }

            }
            return null;
        }
        public TicketSkateboard FindSkateboardTicket(eSkateboardType pType)
        {
            foreach (TicketSkateboard t in m_skateboards)
            {
                if (t.skateboardType == pType)
                {
                    return t;
                }

            }
            return null;
        }
        /// <summary>
        /// Matches on the ticket's Id string, which is the id passed to the TicketPowerUpUpgrade
        /// constructor.
        /// </summary>
        public TicketPowerUpUpgrade FindPowerUpUpgradeTicket(string pId)
        {
            foreach (TicketPowerUpUpgrade t in m_powerUps)
            {
                if (t.Id == pId)
                {
                    return t;
                }

            }
            return null;
        }
        /// <summary>
        /// Looks up the currency whose Id is exactly "coin". The Coins property uses
        /// m_currencies[0] instead, so the two refer to the same currency only if the coin is
        /// listed first.
        /// </summary>
        public Currency FindCoin()
        {
            foreach (Currency c in m_currencies)
            {
                if (c.Id == "coin")
                {
                    return c;
                }
            }
            return null;
        }
        /// <summary>
        /// Searches m_tickets, so it needs Initialize to have run.
        /// </summary>
        public Ticket FindKey()
        {
            foreach (Ticket t in m_tickets)
            {
                if (t.Id == "key")
                {
                    return t;
                }
            }
            return null;

        }
        /// <summary>
        /// Adds one to every ticket with Id "key" and does not save.
        /// </summary>
        public void AddKey()
        {
            foreach (Ticket t in m_tickets)
            {
                if (t.Id == "key")
                {
                    t.Quantity += 1;
                }
            }

        }
       
        /// <summary>
        /// Routes through the Coins setter, which adds the signed difference to m_currencies[0].
        /// For example, with 100 coins, TakeCoins(30) sets the stock to 70. Unlike Take(Currency,
        /// float), it has no stock check, so the stock can go below zero.
        /// </summary>
        public void TakeCoins(float pCoins)
        {
            GainCoins(-pCoins);
            Save();
        }
        public void GiveCoins(float pCoins)
        {
            GainCoins(pCoins);
            Save();
        }
        /// <summary>
        /// Expects a "key" ticket to exist, since FindKey's result is used without a null check.
        /// </summary>
        public void SubtractKeys(float pKeys)
        {
            Ticket key;
            key = FindKey();
            key.Quantity -= pKeys;
            Save();
        }
        /// <summary>
        /// The cast truncates the float quantity, so 2.9 keys read as 2.
        /// </summary>
        public int getKeysQuantity()
        {
            Ticket key;
            key = FindKey();
            return (int)key.Quantity;
        }

        /// <summary>
        /// Pays with the "coin" currency through a TransactionSkater, which takes its price from
        /// the ticket and is buy-once. The save and the unlock-all check run whatever the
        /// transaction's outcome.
        /// </summary>
        public void buySkater(TicketSkater pTicket)
        {

            // Uses the singleton rather than this object, so the purchase lands in the Store that
            // Awake kept.
            Currency exchange = Instance.FindCoin();
            TransactionSkater transactionSkater = new TransactionSkater(pTicket, exchange);
            Instance.Buy(transactionSkater);
            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }

        /// <summary>
        /// Follows the same steps as buySkater, but for skateboards.
        /// </summary>
        public void buySkateboard(TicketSkateboard pTicket)
        {

            Currency exchange = Instance.FindCoin();
            TransactionSkateboard transactionSkateboard = new TransactionSkateboard(pTicket, exchange);
            Instance.Buy(transactionSkateboard);
            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }

        /// <summary>
        /// The power-up transaction is not buy-once, and its price is read from the ticket's
        /// current level when the transaction is built.
        /// </summary>
        public void buyPowerUp(TicketPowerUpUpgrade pTicket)
        {

            Currency exchange = Instance.FindCoin();
            TransactionPowerUp transactionPowerUp = new TransactionPowerUp(pTicket, exchange);
            Instance.Buy(transactionPowerUp);
            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }
        /// <summary>
        /// Passes buy-once false and a quantity of 1, so keys can be bought repeatedly at a price
        /// chosen by the caller rather than by the ticket.
        /// </summary>
        public void buyKey(float pPrice, Ticket pTicket)
        {
            Currency exchange = Instance.FindCoin();
            TransactionVirtual buyKey = new TransactionVirtual(pPrice, 1, pTicket, exchange, false);
            Instance.Buy(buyKey);

            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }
        /// <summary>
        /// Real-money purchase of pCant keys via TransactionIAP. Handlers run in the order added:
        /// keyPackSuccess, then removeAds, then successCallback, and Buy's saving handler comes
        /// last. The caller therefore sees the keys already credited and ads turned off.
        /// </summary>
        public void buyKeyPack(Ticket pTicket, float pCant, TransactionHandler successCallback)
        {
            TransactionIAP buyKeyPack = new TransactionIAP(pTicket, pCant, false);
            buyKeyPack.Success += this.keyPackSuccess; //Add Key
            buyKeyPack.Success += this.removeAds; //Remove Ads

            buyKeyPack.Success += successCallback;

            Instance.Buy(buyKeyPack);

            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }
        /// <summary>
        /// Same as the overload above, without a caller callback.
        /// </summary>
        public void buyKeyPack(Ticket pTicket, float pCant)
        {
            TransactionIAP buyKeyPack = new TransactionIAP(pTicket, pCant, false);
            buyKeyPack.Success += this.keyPackSuccess; //Add Key
            buyKeyPack.Success += this.removeAds; //Remove Ads

            Instance.Buy(buyKeyPack);

            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }
        /// <summary>
        /// Adds the transaction's Quantity to the "key" ticket, so a pack built with pCant 5 adds
        /// 5. It then unhooks itself so that a later Success on the same transaction adds nothing.
        /// It does not save; removeAds, attached next, does.
        /// </summary>
        private void keyPackSuccess(ITransaction transaction)
        {
            Ticket key = FindTicket("key");

            Give(key, transaction.Quantity);
            BxAds.GetInstance().OnPurchaseCompleted();
            transaction.Success -= this.keyPackSuccess;
        }
        /// <summary>
        /// Buy-once purchase of the "removeads" ticket. Unlike the key and coin purchases, the
        /// removeAds handler is not attached here, only the caller's handler.
        /// </summary>
        public void buyRemoveAds(TransactionHandler buySuccess)
        {
            Ticket t = this.FindTicket("removeads");
            TransactionRemoveAds removeAds = new TransactionRemoveAds(t,true);
            removeAds.Success += buySuccess;
            this.Buy(removeAds);
            this.Save();
        }
        /// <summary>
        /// The named ticket is the real-money product. TransactionGiveCoins.PurchaseSucceded
        /// credits pCoins to the "coin" currency, and removeAds is also attached, so any coin
        /// purchase turns ads off.
        /// </summary>
        public void buyCoins(string pTicketName, float pCoins, TransactionHandler buySuccess)
        {
            Ticket t = this.FindTicket(pTicketName);
            Currency c = FindCoin();
            TransactionGiveCoins giveCoins = new TransactionGiveCoins(t, c, pCoins);
            giveCoins.Success += buySuccess;
            giveCoins.Success += this.removeAds; //Remove Ads
            this.Buy(giveCoins);
            this.Save();
        }
        /// <summary>
        /// unlockAll is attached before the caller's handler, so the caller sees every item already
        /// unlocked.
        /// </summary>
        public void buyUnlockAll(TransactionHandler buySuccess)
        {
            Ticket t = this.FindTicket("unlockall");
            TransactionUnlockAll ul = new TransactionUnlockAll(t,true);
            ul.Success += this.unlockAll;
            ul.Success += buySuccess;

            this.Buy(ul);
            this.Save();
        }
        /// <summary>
        /// Sets each skater and skateboard to 1, each power-up to 5 and "removeads" to 1, then
        /// saves. It does not read its transaction argument, which is why OnTransactionRestored can
        /// call it with null.
        /// </summary>
        private void unlockAll(ITransaction transaction)
        {
            foreach(TicketSkater ticket in m_skaters)
            {
                ticket.Quantity = 1;
            }
            foreach (TicketSkateboard ticket in m_skateboards)
            {
                ticket.Quantity = 1;
            }
            foreach (TicketPowerUpUpgrade ticket in m_powerUps)
            {
                ticket.Quantity = 5;
            }
            Ticket rmAds = FindTicket("removeads");
            rmAds.Quantity = 1;

            Save();
        }
        /// <summary>
        /// Sets "removeads" to 1 and saves, then unhooks itself from this transaction so that a
        /// repeated Success does not run it again.
        /// </summary>
        private void removeAds(ITransaction transaction)
        {

            Ticket ticket = FindTicket("removeads");
            ticket.Quantity = 1;
            Save();
            transaction.Success -= this.removeAds;
        }

        /// <summary>
        /// Grants the "unlockall" ticket once every skater has a nonzero quantity; skateboards and
        /// power-ups are not checked. With an empty skater array the flag is never cleared, so the
        /// ticket is granted.
        /// </summary>
        public void checkAllTicketsPurchased()
        {

            bool allTicketsPurchased = true;
            foreach (TicketSkater t in m_skaters)
            {
                if (t.Quantity == 0)
                {
                    allTicketsPurchased = false;
                }
            }

            if (allTicketsPurchased)
            {
                Ticket unlockAllTicket = FindTicket("unlockall");
                unlockAllTicket.Quantity = 1;
                Save();

            }
        }
        /// <summary>
        /// Zeroes skaters, power-ups and every ticket in m_tickets, which already includes all
        /// three catalogues, then sets the coin stock to 0. Equipped flags are left unchanged, but
        /// IsEquipped reports false for any zero quantity.
        /// </summary>
        public void resetStore()
        {
            foreach (TicketSkater ticket in m_skaters)
            {
                ticket.Quantity = 0;
            }
            foreach (TicketPowerUpUpgrade ticket in m_powerUps)
            {
                ticket.Quantity = 0;
            }
            foreach (Ticket ticket in m_tickets)
            {
                ticket.Quantity = 0;
            }

            FindCoin().Stock = 0;
            Save();
        }

        /// <summary>
        /// Maps a platform SKU back to its ticket; tickets with an empty IdIAP are skipped.
        /// </summary>
        public Ticket FindTicketIAP(string iapId)
        {
            foreach (Ticket c in m_tickets)
            {
                if (c.IsIAP() && c.IdIAP == iapId)
                {
                    return c;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Subscribes all three handlers before calling OpenIAB.restoreTransactions, so that no
        /// callback arrives before its handler is in place. Both the success and failure handlers
        /// remove all three, so a finished restore leaves no subscriptions behind.
        /// </summary>
        public void restoreTransactions() {

            OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
            OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;

			OpenIAB.restoreTransactions();
        }

        /// <summary>
        /// For a known SKU this sets the ticket's quantity to 1, and for "unlockall" it first
        /// unlocks every item. Unknown SKUs are only logged. No save follows in this handler
        /// itself.
        /// </summary>
        void OnTransactionRestored(string sku) {
            Ticket ticket = this.FindTicketIAP(sku);
            if(ticket != null)
            {
                if(ticket.Id == "unlockall")
                {
                    unlockAll(null);
                }
                ticket.Quantity = 1;
                BxAds.GetInstance().OnPurchaseCompleted();
            }
            Debug.Log("Transaction restored: " + sku);

            // Fires for every restored SKU, whether or not it matched a ticket.
            if(this.restoreTransactionSucceded != null)
            {
                restoreTransactionSucceded();
            }
        }

        void OnRestoreSucceeded() {
            Debug.Log("Transactions restored successfully");

            OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
            OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        }

        void OnRestoreFailed(string error) {
            Debug.Log("Transaction restore failed: " + error);

            OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
            OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        }

        /// <summary>
        /// Null until the first Store's Awake runs. Nothing here resets it, even when that object
        /// is destroyed.
        /// </summary>
        public static Store Instance
        {
            get { return s_instance; }
        }

        public string FilePath
        {
            get { return m_filePath; }
        }
        public string Key
        {
            get { return m_key; }
        }

        /// <summary>
        /// Reads and writes m_currencies[0] only, and the getter returns 0 for an empty array. The
        /// setter adds the difference through Give; for example, setting a stock of 50 to 80 gives
        /// 30.
        /// </summary>
        public float Coins
        {
            get
            {
                if (m_currencies.Length > 0)
                {
                    return m_currencies[0].Stock;
                }
                else
                {
                    return 0.0f;
                }
            }
            set
            {
                float added = value - Coins;
                Give(m_currencies[0], added);
            }
        }
        public DateTime RewardDate
        {
            get { return m_rewardDate; }
        }

        public bool Initialized { get { return m_initialized; } }

        /// <summary>
        /// The first Store becomes the singleton, survives scene loads and initializes. Any later
        /// Store destroys its own GameObject, and its OnDisable and OnDestroy then skip teardown
        /// because s_instance is not that object.
        /// </summary>
        void Awake()
        {
            if (s_instance == null)
            {
                s_instance = this;
                DontDestroyOnLoad(gameObject);
                Initialize();
            }
            else
            {
                Destroy(gameObject);
            }
        }
        /// <summary>
        /// Builds m_tickets in a fixed order, general items first, and sets m_initialized before
        /// Read because Read returns early while it is false. m_rewardDate starts as the current
        /// time and is overwritten if a matching save file exists.
        /// </summary>
        protected virtual void Initialize()
        {
            m_tickets = new List<Ticket>();
            
            m_tickets.AddRange(m_items);

            m_tickets.AddRange(m_skaters);
            m_tickets.AddRange(m_skateboards);
            m_tickets.AddRange(m_powerUps);

            m_rewardDate = DateTime.Now;
            m_initialized = true;
            Read();   
        }

        /// <summary>
        /// Create does nothing after the first call, so re-enabling does not add a second listener.
        /// </summary>
        void OnEnable()
        {
            IAPListener.Create();
        }
        /// <summary>
        /// Only the singleton detaches the shared listener; disabling a duplicate Store leaves it
        /// attached.
        /// </summary>
        void OnDisable()
        {
            if (s_instance == this)
                IAPListener.Instance.Terminate();
        }

        /// <summary>
        /// Subscribes to purchase success, maps every IAP ticket's SKU to the same name on the
        /// Google store, and only then initializes OpenIAB.
        /// </summary>
        void Start()
        {
            IAPListener.Instance.PurchaseSucceded += IAP_PurchaseSucceded;

            foreach (Ticket t in m_tickets)
            {
                if (t.IsIAP())
                {
                    OpenIAB.mapSku(t.IdIAP, OpenIAB_Android.STORE_GOOGLE, t.IdIAP);
                }
            }

            // Signature verification is skipped, inventory is not checked on init, and the
            // inspector's Android key is registered for the Google store only.
            Options options = new Options(); 
            options.verifyMode = OptionsVerifyMode.VERIFY_SKIP; 
            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT; 
            options.checkInventory = false;
            options.storeKeys = new Dictionary<string, string>();
            options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, m_androidKey);

            OpenIAB.init(options);
        }

        /// <summary>
        /// Every successful purchase is consumed straight away, so the same product can be bought
        /// again. Ownership is tracked through the saved ticket quantities, not through the billing
        /// inventory.
        /// </summary>
        void IAP_PurchaseSucceded(Purchase obj)
        {
            OpenIAB.consumeProduct(obj);
            Debug.Log("CONSUMED: " + obj);
        }
        /// <summary>
        /// Consumes every purchase found in a queried inventory.
        /// </summary>
        void QueryInventorySucceded(Inventory obj)
        {
            List<Purchase> purchases = obj.GetAllPurchases();

            foreach (Purchase p in purchases)
            {

                OpenIAB.consumeProduct(p);
            }

        }
        /// <summary>
        /// Only the singleton saves and unbinds the billing service; a destroyed duplicate does
        /// nothing here.
        /// </summary>
        void OnDestroy()
        {
            if (s_instance == this)
            {
                Save();
                OpenIAB.unbindService();
            }
        }
        void Update()
        {

        }
        /// <summary>
        /// Goes through the Coins setter, so it changes m_currencies[0] rather than whatever
        /// FindCoin returns.
        /// </summary>
        private void GainCoins(float coins)
        {
            Coins += coins;
        }
        /// <summary>
        /// Returns the first ticket whose Id matches; Ticket.Equals also compares by Id alone.
        /// </summary>
        public Ticket FindTicket(string id)
        {
            foreach (Ticket c in m_tickets)
            {
                if (c.Id == id)
                {
                    return c;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null both when no ticket has the id and when the match is of another type.
        /// </summary>
        public T FindTicket<T>(string id) where T : Ticket
        {
            Ticket c = FindTicket(id);
            if (c is T)
            {
                return (T)c;
            }
            return null;
            
        }
       

        /// <summary>
        /// Returns false only for a null transaction, so true means the transaction was run, not
        /// that it succeeded. Store's handlers are added after any the caller attached, so they run
        /// last. TransactionCompleted saves on success, and failures change nothing.
        /// </summary>
        public bool Buy(ITransaction transaction)
        {
            if (transaction == null)
                return false;

            transaction.Success += TransactionCompleted;
            transaction.Fail += TransactionRejected;

            transaction.Excecute();

            return true;
        }
        /// <summary>
        /// Adds any amount to the stock, including zero or a negative one; it returns false only
        /// for a null currency.
        /// </summary>
        public bool Give(Currency c, float quantity)
        {
            if (c == null)
                return false;
            c.Stock += quantity;
            return true;
        }
        /// <summary>
        /// Ticket ids are checked before currency ids, so a ticket and a currency sharing an id
        /// always resolve to the ticket.
        /// </summary>
        public bool Give(string id, float quantity)
        {
            Ticket ticket = FindTicket(id);
            if (ticket != null)
            {
                return Give(ticket, quantity);
            }

            Currency exchange = FindCurrency(id);
            if (exchange != null)
            {
                return Give(exchange, quantity);
            }

            return false;
        }
        /// <summary>
        /// A zero amount is refused so that callers see false; negative amounts are accepted and
        /// lower the quantity.
        /// </summary>
        public bool Give(Ticket ticket, float quantity)
        {
            if (ticket == null)
                return false;
            if (quantity == 0)
                return false;

            ticket.Quantity += quantity;
            return true;
        }
        /// <summary>
        /// Refuses null, zero, and any amount larger than the quantity held. For example, holding
        /// 3, Take(t, 2) leaves 1, while Take(t, 4) changes nothing and returns false.
        /// </summary>
        public bool Take(Ticket ticket, float quantity)
        {
            if (ticket == null)
                return false;
            if (quantity == 0.0f)
                return false;
            if (ticket.Quantity < quantity)
                return false;
            ticket.Quantity -= quantity;

            if (ticket.Quantity <= 0.0f)
            {
                if (IsEquipped(ticket))
                {
                    Unequip(ticket);
                }
            }

            return true;
        }
        /// <summary>
        /// Deducts only after Enough confirms the stock covers the amount. With a stock of 10,
        /// taking 10 leaves 0, while taking 11 leaves the stock untouched.
        /// </summary>
        public bool Take(Currency exchange, float quantity)
        {
            if (exchange == null)
                return false;

            if (Enough(exchange, quantity))
            {
                exchange.Stock -= quantity;
                return true;
            }

            return false;
        }
        public bool Enough(Currency exchange, float quantity)
        {
            if (exchange == null)
                return false;

            if (exchange.Stock < quantity)
            {
                return false;
            }

            return true;

        }
        /// <summary>
        /// An item held in zero or negative quantity reads as not equipped, even if its flag is
        /// set.
        /// </summary>
        public bool IsEquipped(Ticket t)
        {
            if (t == null)
                return false;

            if (t.Quantity <= 0.0f)
                return false;

            return t.Equipped;
        }
        /// <summary>
        /// Only items with a positive quantity can be equipped. Other equipped items are not
        /// cleared, so several tickets may be equipped at once.
        /// </summary>
        public bool Equip(Ticket t)
        {
            if (t == null)
                return false;
            if (t.Quantity <= 0.0f)
                return false;
            t.Equipped = true;
            return true;
        }
        /// <summary>
        /// Returns false when the item was not equipped, so the result tells whether anything
        /// changed.
        /// </summary>
        public bool Unequip(Ticket t)
        {
            if (t == null)
                return false;
            if (!t.Equipped)
                return false;
            t.Equipped = false;
            return true;
        }
        public Currency FindCurrency(string id)
        {

            foreach (Currency c in m_currencies)
            {
                if (c.Id == id)
                    return c;
            }
            return null;

        }
        /// <summary>
        /// Buy attaches this to every transaction, so each success writes the save file.
        /// </summary>
        private void TransactionCompleted(ITransaction transaction)
        {
            Save();
        }
        private void TransactionRejected(ITransaction transaction)
        {

        }
        /// <summary>
        /// Reads the whole file and acts on it only when its "Key" entry matches m_key. It then
        /// restores the reward date and lets each currency and ticket parse the entry stored under
        /// its own id. Ticket.Parse equips items through Store.Instance, which Awake sets before
        /// calling Initialize. A missing file leaves the inspector values in place.
        /// </summary>
        private void Read()
        {
            if (!m_initialized)
                return;

            string path = Path.Combine(Application.persistentDataPath, FilePath);

            if (!File.Exists(path))
                return;

            StreamReader sr = new StreamReader(path);
            string fileContents = sr.ReadToEnd();
            JSONNode root = JSON.Parse(fileContents);
            if (root != null)
            {
                if (root["Key"].Value.Equals(this.Key))
                {
                    // DateTime.Parse reads the string Save wrote with DateTime.ToString; both use
                    // the current culture.
                    m_rewardDate = DateTime.Parse(root["Reward Date"].Value);
                    JSONNode currenciesNode = root["Currencies"];
                    if (currenciesNode != null)
                    {
                        foreach (Currency c in m_currencies)
                        {
                            c.Parse(currenciesNode[c.Id]);
                        }
                    }
                    JSONNode ticketsNode = root["Tickets"];
                    if (ticketsNode != null)
                    {
                        foreach (Ticket t in m_tickets)
                        {
                            t.Parse(ticketsNode[t.Id]);
                        }
                    }

                }
            }
            sr.Close();
        }
        /// <summary>
        /// Rebuilds the whole file each time: the key, the reward date, then one node per currency
        /// and one per ticket, each under its id. The StreamWriter overwrites any existing file
        /// rather than appending.
        /// </summary>
        public void Save()
        {
            if (!m_initialized)
                return;

            JSONClass root = new JSONClass();
            root["Key"] = this.Key;
            root["Reward Date"] = m_rewardDate.ToString();
            JSONClass currenciesNodes = new JSONClass();
            foreach (Currency c in m_currencies)
            {
                currenciesNodes.Add(c.Id, c.Node());
            }
            JSONClass ticketsNodes = new JSONClass();
            foreach (Ticket t in m_tickets)
            {
                ticketsNodes.Add(t.Id, t.Node());
            }
            root.Add("Currencies", currenciesNodes);
            root.Add("Tickets", ticketsNodes);

            string path = Path.Combine(Application.persistentDataPath, m_filePath);
            StreamWriter sw = new StreamWriter(path);
            sw.Write(root.ToString());
            sw.Close();
        }


    }
    /// <summary>
    /// Skater ticket whose id is "S" followed by the enum's integer value, so value 3 gives "S3".
    /// The same string is used as its SKU, so IsIAP is true for it.
    /// </summary>
    [Serializable]
    public class TicketSkater : Ticket
    {
        [SerializeField] private eSkaterType m_skaters;
        /// <summary>
        /// Coin price set in the inspector and read by TransactionSkater through getPrice.
        /// </summary>
        [SerializeField] private int m_price;

        public TicketSkater(eSkaterType pType) : base(string.Empty, string.Empty, string.Empty, string.Empty, 1.0f)
        {
            this.m_id = "S" + (int)pType;
            this.m_idIAP = this.m_id;
            m_skaters = pType;
        }
        public eSkaterType skaterType
        {
            get { return m_skaters; }
        }
        public int getPrice
        {
            get { return m_price; }
        }
        public override JSONNode Node()
        {
            // Adds the enum's integer value to the base node so that Parse can restore the skater
            // type.
            JSONNode root = base.Node();
            root["Skater"] = ((int)this.skaterType).ToString();
            return root;
        }
        public override void Parse(JSONNode node)
        {
            base.Parse(node);
            if (node != null)
            {
                m_skaters = (eSkaterType)node["Skater"].AsInt;
            }
        }

    }
    /// <summary>
    /// Skateboard ticket whose id is "SB" followed by the enum's integer value, so value 2 gives
    /// "SB2"; that id is also its SKU.
    /// </summary>
    [Serializable]
    public class TicketSkateboard : Ticket
    {
        [SerializeField]
        private eSkateboardType m_skateboards;
        [SerializeField]
        private int m_price;

        public TicketSkateboard(eSkateboardType pType)
            : base(string.Empty, string.Empty, string.Empty, string.Empty, 1.0f)
        {
            this.m_id = "SB" + (int)pType;
            this.m_idIAP = this.m_id;
            m_skateboards = pType;
        }
        public eSkateboardType skateboardType
        {
            get { return m_skateboards; }
        }
        public int getPrice
        {
            get { return m_price; }
        }
        public override JSONNode Node()
        {
            JSONNode root = base.Node();
            root["Skateboard"] = ((int)m_skateboards).ToString();
            return root;
        }
        public override void Parse(JSONNode node)
        {
            base.Parse(node);
            if (node != null)
            {
                m_skateboards = (eSkateboardType)node["Skateboard"].AsInt;
            }
        }
    }
    /// <summary>
    /// Power-up ticket whose quantity is its upgrade level; m_price holds one price per level.
    /// </summary>
    [Serializable]
    public class TicketPowerUpUpgrade : Ticket
    {
        [SerializeField]
        private int[] m_price;
        public TicketPowerUpUpgrade(string pId)
            : base(string.Empty, string.Empty, string.Empty, string.Empty, 1.0f)
        {
            this.m_id = pId;
            this.m_idIAP = this.m_id;
        }
        /// <summary>
        /// Gives the price of the next level by indexing m_price with the current quantity, and
        /// returns 0 once the quantity equals the array length. For example, prices {100, 200} give
        /// 100 at level 0, 200 at level 1 and 0 at level 2.
        /// </summary>
        public int Price
        {
            get
            {
                if (base.m_quantity == m_price.Length)
                {
                    return 0;
                }
                else
                {
                    return m_price[(int)base.m_quantity];
                }
            }
        }
    }
    /// <summary>
    /// Buy-once coin purchase of one skater, priced from the ticket.
    /// </summary>
    public class TransactionSkater : TransactionVirtual
    {
        public TransactionSkater(TicketSkater ticket, Currency currency) : base(ticket.getPrice, 1, ticket, currency, true)
        {

        }
    }
    public class TransactionSkateboard : TransactionVirtual
    {
        public TransactionSkateboard(TicketSkateboard ticket, Currency currency): base(ticket.getPrice, 1, ticket, currency, true)
        {

        }

    }
    public class TransactionPowerUp: TransactionVirtual
    {
        public TransactionPowerUp(TicketPowerUpUpgrade ticket, Currency currency) : base(ticket.Price, 1, ticket, currency, false)
        {

        }

    }
    /// <summary>
    /// Real-money coin purchase: the ticket is the product bought, and on success the stored amount
    /// is credited to the given currency before the base success handling runs.
    /// </summary>
    public class TransactionGiveCoins: TransactionIAP
    {
        float _quantity;
        Currency m_currency;
        public TransactionGiveCoins(Ticket ticket, Currency c, float quantity) : base(ticket, 1, false)
        {
            m_currency = c;
            _quantity = quantity;
        }

        protected override void PurchaseSucceded(Purchase obj)
        {

            Store.Instance.Give(m_currency, _quantity);

            base.PurchaseSucceded(obj);
            BxAds.GetInstance().OnPurchaseCompleted();
        }

    }
    /// <summary>
    /// Forwards buyOnce to TransactionIAP and adds only the BxAds completion call after the base
    /// success handling.
    /// </summary>
    public class TransactionRemoveAds : TransactionIAP
    {
        public TransactionRemoveAds(Ticket ticket, Boolean buyOnce)
            : base(ticket, 1, buyOnce)
        {

        }

        protected override void PurchaseSucceded(Purchase obj)
        {
            base.PurchaseSucceded(obj);
            BxAds.GetInstance().OnPurchaseCompleted();
        }

    }
    public class TransactionUnlockAll : TransactionIAP
    {

        public TransactionUnlockAll(Ticket ticket, Boolean buyOnce) : base(ticket, 1, buyOnce)
        {

        }

        protected override void PurchaseSucceded(Purchase obj)
        {
            base.PurchaseSucceded(obj);
            BxAds.GetInstance().OnPurchaseCompleted();
        }

    }
}
