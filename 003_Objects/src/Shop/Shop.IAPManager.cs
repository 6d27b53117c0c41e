using Managers.GameManagers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Shop
{
    public partial class IAPManager : Singleton<IAPManager>, UnityEngine.Purchasing.IDetailedStoreListener, UnityEngine.Purchasing.IStoreListener
    {
        [Header("Options")]
        [SerializeField] private bool runReloadCoroutine;
        [Header("Handlers")]
        [SerializeField] private GooseShop.GooseShopHandler gooseShop;
        [SerializeField] private BattlePassPanelHandler battlePass;

        private Dictionary<string, UnityEngine.Purchasing.ProductType> cachedCatalog;
        private Dictionary<string, UnityEngine.Purchasing.Product> itemsAvailableInShop;
        public Dictionary<string, UnityEngine.Purchasing.Product> PurchasesAvailable => itemsAvailableInShop;

        private UnityEngine.Purchasing.ConfigurationBuilder builder;
        private UnityEngine.Purchasing.IStoreController m_StoreController;
        private UnityEngine.Purchasing.IExtensionProvider m_StoreExtensionProvider;
        private UnityEngine.Purchasing.IAppleExtensions m_AppleExtensions;
        private UnityEngine.Purchasing.IGooglePlayStoreExtensions m_GoogleExtensions;
        private bool SamsungInit = false;

        private float maxRefreshTime = STEAMWorkshop.POSTER_LIST_REFRESH_TIME;
        private float refreshTime = 0f;
        private bool refreshTimerStarted = false;

        public float MaxRefreshTime => maxRefreshTime;
        public float RefreshTime => refreshTime;

        public IAPPurchase Target;
        private static bool isBuyingProduct;
        public static bool IsBuyingProduct => isBuyingProduct;

        //To check when the user is banned.
        private bool isUserPurchaseBanned;
        public bool IsUserPurchaseBanned => isUserPurchaseBanned;

        private static bool mobileMode;
        public static bool MobileMode => mobileMode;

        #region Events
        private event System.Action<bool> onIAPInitialized;
        public event System.Action<bool> OnIAPInitialized
        {
            add
            {
                onIAPInitialized += value;
            }

            remove
            {
                onIAPInitialized -= value;
            }
        }

        private event System.Action<IAPPurchase, Objects.IAPPurchaseBody> onPurchasedItem;
        public event System.Action<IAPPurchase, Objects.IAPPurchaseBody> OnPurchasedItem
        {
            add
            {
                onPurchasedItem += value;
            }

            remove
            {
                onPurchasedItem -= value;
            }
        }

        private event System.Action<IAPPurchase?, string> onPurchaseItemFailed;
        public event System.Action<IAPPurchase?, string> OnPurchaseItemFailed
        {
            add
            {
                onPurchaseItemFailed += value;
            }

            remove
            {
                onPurchaseItemFailed -= value;
            }
        }

        private event System.Action<bool> onFetchedAdditionalIAPs;
        public event System.Action<bool> OnFetchedAdditionalIAPs
        {
            add
            {
                onFetchedAdditionalIAPs += value;
            }

            remove
            {
                onFetchedAdditionalIAPs -= value;
            }
        }
        #endregion

        #region BuiltIn

        private void Start()
        {
            // The shop's handlers from the scene, when the inspector left them unset; the refresh timer runs when asked for.
            if (gooseShop == null)
                gooseShop = FindObjectOfType<GooseShop.GooseShopHandler>(true);
            if (battlePass == null)
                battlePass = FindObjectOfType<BattlePassPanelHandler>(true);
            refreshTime = 0f;
            refreshTimerStarted = runReloadCoroutine;
        }

        private void Update()
        {
            if (!refreshTimerStarted)
                return;

            refreshTime += Time.deltaTime;
        }

        #endregion

        /// <summary>
        /// Initialize IAPPurchase function.
        /// </summary>
        public void InitializePurchasing(List<IAPCatalog> catalog)
        {
            if (IsInitialized())
            {
                return;
            }

            cachedCatalog = new Dictionary<string, UnityEngine.Purchasing.ProductType>();
            builder = UnityEngine.Purchasing.ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance());
            mobileMode = false;

#if ANDROID_CHANNEL_ONE
        UnityEngine.Purchasing.GooglePlay.InitWithPublicKey(SecurityManager.Instance.GetMobileIAPPublicKey());
#elif UNITY_MOBILE
            #if UNITY_IOS
                    var shop = UnityEngine.Purchasing.AppStore.AppleAppStore;
            #else
                    var shop = UnityEngine.Purchasing.GooglePlay.GooglePlayStore;
                    UnityEngine.Purchasing.GooglePlay.Init();
            #endif
            mobileMode = true;
            builder.Configure<UnityEngine.Purchasing.Extension.IMoolahConfiguration>();
            if (Core.GlobalState.Instance.StoreEnvironment == Services.StoreEnvironment.SANDBOX)
            {
                builder.Configure<UnityEngine.Purchasing.Extension.IMoolahConfiguration>().sandboxMode = true;
            }
#elif UNITY_SAMSUNG
            //Initializes Samsung IAPs.
            DorbezaSamsungIAP.Instance.InitIAP(SecurityManager.Instance.GetSamsungGroupID(), Core.GlobalState.Instance.StoreEnvironment == Services.StoreEnvironment.SANDBOX);
#endif
            for (var i = 0; i < catalog.Count; i++)
            {
                cachedCatalog[catalog[i].ProductID] = catalog[i].ProductType;
                builder.AddProduct(catalog[i].ProductID, catalog[i].ProductType);
            }
            StartCoroutine(RunBanChecksBeforeSetup(delegate
            {
                UnityEngine.Purchasing.ConfigurationBuilder setupConfig = builder;
#if UNITY_MOBILE
                setupConfig.Configure<UnityEngine.Purchasing.Extension.IMoolahConfiguration>().appKey = SecurityManager.Instance.GetMobileIAPPublicKey();
#endif
                UnityEngine.Purchasing.UnityPurchasing.Initialize(this, setupConfig);
            }));

        }

        public bool IsInitialized()
        {
            bool result;

            if (!SamsungInit)
                result = m_StoreController != null && m_StoreExtensionProvider != null;
            else
                result = SamsungInit;

            return result;
        }

        public void OnInitialized(UnityEngine.Purchasing.IStoreController controller, UnityEngine.Purchasing.IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;

            var product = m_StoreController.products.all;
            itemsAvailableInShop = new Dictionary<string, UnityEngine.Purchasing.Product>();

            for (var i = 0; i < product.Length; i++)
            {
                itemsAvailableInShop.Add(product[i].definition.id, m_StoreController.products.WithID(product[i].definition.id));
            }

            var catalogProducts = new List<IAPCatalog>();
            foreach (string productId in cachedCatalog.Keys)
            {
                catalogProducts.Add(new IAPCatalog(productId, cachedCatalog[productId]));
            }
            APIManager.Instance.PostIapCatalogSubmitRequest(new Objects.IAPCatalogSubmitRequestBody(catalogProducts.ToArray()), delegate { }, null);
            onIAPInitialized?.Invoke(true);
        }

        private void OnDeferred(UnityEngine.Purchasing.Product item)
        {
            onIAPInitialized?.Invoke(false);
        }

        public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error)
        {
            var errorParams = new Firebase.Analytics.Parameter[1];
            errorParams[0] = new Firebase.Analytics.Parameter("errorType", error.ToString());
            APIManager.Instance.Analytics.LogEvent("IAPFailed", errorParams, StateStore.UserID, StateStore.SteamID, null);

            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, $"|IAP_INIT_FAILED|{error}|");
            if (onIAPInitialized != null)
            {
                foreach (System.Delegate handler in onIAPInitialized.GetInvocationList())
                {
                    onIAPInitialized -= (System.Action<bool>)handler;
                }
            }
        }

        public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error, string message)
        {
            var errorParams = new Firebase.Analytics.Parameter[2];
            errorParams[0] = new Firebase.Analytics.Parameter("errorType", error.ToString());
            errorParams[1] = new Firebase.Analytics.Parameter("message", message);
            APIManager.Instance.Analytics.LogEvent("IAPFailed", errorParams, StateStore.UserID, StateStore.SteamID, null);

            HandleInitializationFailure(message);
        }

        private IEnumerator RunBanChecksBeforeSetup(System.Action callback)
        {
            var banCheckRequest = APIManager.Instance.GetUserBanStatus(StateStore.UserID, StateStore.SteamID);
            while (!banCheckRequest.IsCompleted)
            {
                Debug.Log("<color=#FFCC00>RunBanChecksBeforeSetup:</color> No response...");
                yield return Helpers.WaitForHalfSeconds;
            }

            if (banCheckRequest.Result.status != 200)
            {
                HandleInitializationFailure($"BAN_RESPONSE_ERROR: {banCheckRequest.Result.status} - {banCheckRequest.Result.code}");
            }
            else
            {
                Debug.Log($"[BAN]: {banCheckRequest.Result.status} - {banCheckRequest.Result.body.status}");
                string banStatus = banCheckRequest.Result.body.status.Trim().ToLowerInvariant();
                if (banStatus == "need_further_verification" || banStatus == "banned")
                {
                    HandleInitializationFailure("BAN_RESPONSE: BANNED");
                }
                else
                {
                    callback();
                }
            }
        }

        /// <summary>
        /// To add products from different store type (ie. Apple, Google, Mac, Samsung)
        /// This function allows us to customize our catalog based on abstract int value
        /// </summary>
        public void FetchAdditionalProducts(List<IAPCatalog> catalogToAdd)
        {
            StartCoroutine(RunBanChecksBeforeSetup(delegate
            {
                List<IAPCatalog> catalogProducts = new List<IAPCatalog>();
                foreach (string productId in cachedCatalog.Keys)
                {
                    catalogProducts.Add(new IAPCatalog(productId, cachedCatalog[productId]));
                }

                for (int i = 0; i < catalogToAdd.Count; i++)
                {
                    if (cachedCatalog.ContainsKey(catalogToAdd[i].ProductID))
                        continue;

                    cachedCatalog[catalogToAdd[i].ProductID] = catalogToAdd[i].ProductType;
                    builder.AddProduct(catalogToAdd[i].ProductID, catalogToAdd[i].ProductType);
                }

                if (catalogProducts.Count > 0)
                {
                    APIManager.Instance.PostIapCatalogSubmitRequest(new Objects.IAPCatalogSubmitRequestBody(catalogProducts.ToArray()), FetchAdditionalProductsSuccess, FetchAdditionalProductsFailed);
                }
            }));
        }

        private void FetchAdditionalProductsSuccess()
        {
            StartCoroutine(RunBanChecksBeforeSetup(delegate
            {
                UnityEngine.Purchasing.UnityPurchasing.Initialize(this, builder);
                onFetchedAdditionalIAPs?.Invoke(true);
            }));
        }

        private void FetchAdditionalProductsFailed(UnityEngine.Purchasing.InitializationFailureReason failureReason, string error)
        {
            StopAllCoroutines();

            Firebase.Analytics.Parameter[] errorParams = new Firebase.Analytics.Parameter[2];
            errorParams[0] = new Firebase.Analytics.Parameter("FailureReason", failureReason.ToString());
            errorParams[1] = new Firebase.Analytics.Parameter("Error", error);
            APIManager.Instance.Analytics.LogEvent("IAPFailed", errorParams, StateStore.UserID, StateStore.SteamID, null);

            onFetchedAdditionalIAPs?.Invoke(false);
        }

        public void ClearPurchase()
        {
            Target.Clear();
        }

        /// <summary>
        /// OnBuyProductID function which checks to see if the buying process has begun..
        /// </summary>
        /// <param name="purchase">The purchase to attempt.</param>
        public bool AttemptPurchase(IAPPurchase purchase)
        {
            if (IsBuyingProduct)
            {
                return false;
            }

            Target = purchase;
            isBuyingProduct = true;

            if (!purchase.IsEmpty())
            {
                if (GameManager.IsServerDown)
                {
                    StartCoroutine(LobbyManager.Instance.FailIfServerDown());
                    FailPurchase(purchase, APIManager.SERVER_TEMPORARY_DOWN);
                    return false;
                }

                switch (Target.purchaseType)
                {
                    case IAPPurchaseType.Offer:
                        if (Target.offer != null)
                        {
                            Firebase.Analytics.Parameter[] tryBuyParams = new Firebase.Analytics.Parameter[2];
                            tryBuyParams[0] = new Firebase.Analytics.Parameter("Offer_ID", Target.offer.Offer.offerId);
                            tryBuyParams[1] = new Firebase.Analytics.Parameter("Offer_Type", Target.offer.Offer.offerType);
                            APIManager.Instance.Analytics.LogEvent("IAP_Purchase_Attempt", tryBuyParams, StateStore.UserID, StateStore.SteamID, null);

                            string data = EncodeData(new CheckoutData(GetClientOS(), StateStore.UserID, StateStore.UserEmail, GetSteamId(), Target.offer.Offer));
                            Debug.Log($"[IAP_DATA]: {data}");

                            PurchaseItem(Target);
                        }
                        break;
                    case IAPPurchaseType.FlightPass:
                        if (Target.flight != null)
                        {
                            Firebase.Analytics.Parameter[] tryBuyParams = new Firebase.Analytics.Parameter[2];
                            tryBuyParams[0] = new Firebase.Analytics.Parameter("PassID", Target.flight.pass_id);
                            APIManager.Instance.Analytics.LogEvent("IAP_Purchase_Attempt", tryBuyParams, StateStore.UserID, StateStore.SteamID, null);

                            string data = EncodeData(new CheckoutData(GetClientOS(), StateStore.UserID, StateStore.UserEmail, GetSteamId(), Target.flight));
                            Debug.Log($"[IAP_DATA]: {data}");

                            PurchaseItem(Target);
                        }
                        break;
                }

                return true;
            }
            else
            {
                FailPurchase(purchase, IAPManager.MESSAGE_CLIENT);
            }

            return false;
        }

        private void FailPurchase(IAPPurchase? purchase, string message)
        {
            isBuyingProduct = false;
            onPurchaseItemFailed?.Invoke(purchase, message);
            if (purchase.HasValue && !purchase.Value.IsEmpty())
            {
                switch (purchase.Value.purchaseType)
                {
                    case IAPPurchaseType.Offer:
                        Firebase.Analytics.Parameter[] failBuyParams = new Firebase.Analytics.Parameter[3];
                        failBuyParams[0] = new Firebase.Analytics.Parameter("Offer_ID", purchase.Value.offer.Offer.offerId);
                        failBuyParams[1] = new Firebase.Analytics.Parameter("Offer_Type", purchase.Value.offer.Offer.offerType);
                        failBuyParams[2] = new Firebase.Analytics.Parameter("Error", message);
                        APIManager.Instance.Analytics.LogEvent("IAP_Purchase_Failed", failBuyParams, StateStore.UserID, StateStore.SteamID, null);
                        break;
                    case IAPPurchaseType.FlightPass:
                        Firebase.Analytics.Parameter[] failParams = new Firebase.Analytics.Parameter[3];
                        failParams[0] = new Firebase.Analytics.Parameter("PassID", purchase.Value.flight.pass_id);
                        failParams[1] = new Firebase.Analytics.Parameter("Error", message);
                        APIManager.Instance.Analytics.LogEvent("IAP_Purchase_Failed", failParams, StateStore.UserID, StateStore.SteamID, null);
                        break;
                }
            }

            Debug.Log(isBuyingProduct);
        }

        /// <summary>
        /// Checks to ensure that the Initialize Completed product ID exists. After the checks its calls a function to purchase the item.
        /// </summary>
        /// <param name="purchase">The purchase to make.</param>
        private void PurchaseItem(IAPPurchase purchase)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent($"IAP-BuyBegin-{ProductID(purchase.productId)}");
            BuyProductID(purchase.productId);
        }

        /// <summary>
        /// Let's try to make the purchase. Based on the store type it'll call a different method.
        /// </summary>
        /// <param name="productId">The product's Id.</param>
        private void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

                if (product != null)
                {
#if UNITY_SAMSUNG
                    DorbezaSamsungIAP.Instance.OnProductPurchased += delegate (string result) { StartCoroutine(ProcessPurchaseCoroutine(new UnityEngine.Purchasing.PurchaseEventArgs(new UnityEngine.Purchasing.Product(new UnityEngine.Purchasing.ProductDefinition(result, System.Guid.NewGuid().ToString())), null))); };
                    DorbezaSamsungIAP.Instance.OnFailedPurchase += (error) => FailPurchase(Target, MESSAGE_STORE);
                    DorbezaSamsungIAP.Instance.MakePurchase(productId);
#else
                    m_StoreController.InitiatePurchase(product);
#endif
                }
                else
                {
                    FailPurchase(Target, MESSAGE_STORE);
                }
            }
            else
            {
                FailPurchase(Target, MESSAGE_INIT);
            }
        }

        /// <summary>
        /// Here's where we validate successful purchases, receipts, and note what happens after a user tries to purchase an item.
        /// </summary>
        public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs args)
        {
            StartCoroutine(ProcessPurchaseCoroutine(args));

            return UnityEngine.Purchasing.PurchaseProcessingResult.Pending;
        }

        private IEnumerator ProcessPurchaseCoroutine(UnityEngine.Purchasing.PurchaseEventArgs args)
        {
            System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> validateResult = ValidateReceipts(args);
            while (!validateResult.IsCompleted)
            {
                Debug.LogWarning("Processing purchase...");
                yield return Helpers.WaitForHalfSeconds;
            }

            if (validateResult.Result.status == 200 && validateResult.Result.body != null)
            {
                var validationResponse = validateResult.Result.body;
                switch (validationResponse.isSuccess)
                {
                    //All purchases are successful...
                    case true:
                        onPurchasedItem?.Invoke(this.Target, validationResponse.body);
                        break;

                    //The server is done processing, and this particular purchase was declined. An error-message should be rendered
                    case false:
                        onPurchaseItemFailed?.Invoke(Target, validationResponse.statusText);
                        break;
                }
            }
            else
            {
                if (validateResult.Result.code.StartsWith("ERRCONT_"))
                {
                    // no-op
                }
                else
                {
                    onPurchaseItemFailed?.Invoke(Target, $"{validateResult.Result.status} - {validateResult.Result.code}");
                }
            }


            isBuyingProduct = false;
            yield return null;
        }

        /// <summary>
        /// OnItemPurchaseFailed function.
        /// </summary>
        /// <param name="product">The product that was tried to be purchased.</param>
        /// <param name="failureDescription">A failure descriptor describing the reason the purchase failed.</param>
        public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.Extension.PurchaseFailureDescription failureDescription)
        {
            string localizedProdId = (Core.Localization.BestHTTPLocalizationManager.GetKeyNameFromLocalized(Core.STR.SHOP_IAP_PURCHASE, true) + $"_ID_{product.definition.id}").ToUpper();
            string message = string.Format(Core.Localization.BestHTTPLocalizationManager.GetLocalized("STEAM/ShopMenu/Store/Misc", localizedProdId, false), "\n", failureDescription.message);
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, $"|IAP_PURCHASE_FAILED|{ProductID(product.definition.id)}|");

            Firebase.Analytics.Parameter[] errorParams = new Firebase.Analytics.Parameter[2];
            errorParams[0] = new Firebase.Analytics.Parameter("ProductId", product.definition.id);
            errorParams[1] = new Firebase.Analytics.Parameter("Error", failureDescription.message);

            APIManager.Instance.Analytics.LogEvent("IAP_Failure", errorParams, StateStore.UserID, StateStore.SteamID, null);

            if (product.definition.type == UnityEngine.Purchasing.ProductType.Consumable)
            {
                m_StoreController.ConfirmPendingPurchase(product);
            }

            FailPurchase(Target, message);
        }

        public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureDescription)
        {
            string localizedProdId = (Core.Localization.BestHTTPLocalizationManager.GetKeyNameFromLocalized(Core.STR.SHOP_IAP_PURCHASE, true) + $"_ID_{product.definition.id}").ToUpper();
            string message = string.Format(Core.Localization.BestHTTPLocalizationManager.GetLocalized("STEAM/ShopMenu/Store/Misc", localizedProdId, false), "\n", failureDescription.ToString());
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, $"|IAP_PURCHASE_FAILED|{ProductID(product.definition.id)}|");

            Firebase.Analytics.Parameter[] errorParams = new Firebase.Analytics.Parameter[2];
            errorParams[0] = new Firebase.Analytics.Parameter("ProductId", product.definition.id);
            errorParams[1] = new Firebase.Analytics.Parameter("Error", failureDescription.ToString());
            APIManager.Instance.Analytics.LogEvent("IAP_Failure", errorParams, StateStore.UserID, StateStore.SteamID, null);

            if (product.definition.type == UnityEngine.Purchasing.ProductType.Consumable)
            {
                m_StoreController.ConfirmPendingPurchase(product);
            }

            FailPurchase(Target, message);
        }

        /// <summary>
        /// This is done as soon as the game is loaded to try and prepare/clean the shop of the earliest file cache for Firebase or Non-Firebase builds.
        /// </summary>
        public void PrepareShop()
        {
            Debug.Log($"Called PrepareShop()");

            string path;
            List<IAPReceiptDocument> receipts;

            try
            {
                //Get this users catalog folder
                path = System.IO.Path.Combine(Application.persistentDataPath, "Users", StateStore.SteamID.ToString(), "CatalogCache");

                //Create the directory if it doesn't exist.
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                receipts = new List<IAPReceiptDocument>();
                foreach (string r in System.IO.Directory.GetFiles(path))
                {
                    List<IAPReceiptDocument> documents = Converters.DynamicConverter.ConvertData<string, List<IAPReceiptDocument>>(path, System.IO.File.ReadAllText(r));
                    Debug.Log($"RECEIPTS_COUNT: {receipts.Count}");
                    receipts.AddRange(documents);
                }
            }
            catch
            {
                //Something went wrong when trying to clean the shop out during purchase.
                throw;
            }

            for (int i = receipts.Count - 1; i >= 0; i--)
            {
                if (receipts[i].Empty)
                {
                    receipts.RemoveAt(i);
                }
            }

            if (receipts.Count == 0)
            {
                //No receipts found
                Debug.Log($"Found no passes to parse");
                return;
            }

            //Nuke backlogged shop options
            AvailableFlightPasses.Clear();
            ActivePasses.Clear();

            //Push new snapshots
            for (int i = 0; i < receipts.Count; i++)
            {
                switch (receipts[i].purchaseType)
                {
                    case IAPPurchaseType.Offer:
                        if (receipts[i].offer.Offer == null)
                            continue;

                        Debug.Log($"OFFER_NAME: {receipts[i].offer.Offer.name}");
                        break;
                    case IAPPurchaseType.FlightPass:
                        if (receipts[i].flight == null)
                            continue;

                        Debug.Log($"PASS_ID: {receipts[i].flight.pass_id}");
                        AvailableFlightPasses.Add(receipts[i].flight);
                        break;
                }

            }

            //Update the shop if possible.
            if (SceneLoader.ActiveSceneIs(SceneLoader.lobbyScene))
            {
                gooseShop.InitializeEssential(AvailableFlightPasses);
                if (battlePass)
                    battlePass.FlightPassWasBoomed(AvailableFlightPasses);
                else
                    UnityEngine.Debug.LogWarning("Battle pass panel handler was not found for refreshing!");
            }
        }

        private void PrintAppReceipt()
        {
            // Every product the store knows, with its receipt (none for a product not bought).
            if (itemsAvailableInShop == null)
            {
                Debug.Log("[IAP_RECEIPT]: the store is not initialized");
                return;
            }
            foreach (KeyValuePair<string, UnityEngine.Purchasing.Product> item in itemsAvailableInShop)
                PrintReciept(item.Key);
        }

        private void PrintReciept(string purchase)
        {
            UnityEngine.Purchasing.Product product = null;
            itemsAvailableInShop?.TryGetValue(purchase, out product);
            Debug.Log(product != null && product.hasReceipt ? $"[IAP_RECEIPT]: {purchase}: {product.receipt}" : $"[IAP_RECEIPT]: {purchase}: no receipt");
        }

        private void RefreshAppReceipt()
        {
            // The store's products are read again (the store is asked for them anew), then their receipts printed.
            if (!IsInitialized())
            {
                Debug.LogWarning("[IAP_RECEIPT]: the store is not initialized");
                return;
            }
            itemsAvailableInShop = m_StoreController.products.all.ToDictionary(product => product.definition.id);
            PrintAppReceipt();
        }

        public bool CheckProductForReceipt(string purchase)
        {
            return CheckForReceipt(purchase);
        }

        private bool CheckForReceipt(string purchase)
        {
            // A product of the store that holds a receipt (one the player bought).
            bool found = itemsAvailableInShop != null && itemsAvailableInShop.TryGetValue(purchase, out UnityEngine.Purchasing.Product product) && product != null && product.hasReceipt;

            return found;
        }

        #region NETWORKING
        private System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> ValidateSamsungReceipt(Samsung.PurchasedInfo purchasedInfo)
        {
            System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> validateResult = APIManager.Instance.ValidateSamsungReceipt(purchasedInfo.ReceiptId, Target.productId, StateStore.UserEmail, StateStore.UserID, Target.offer.Offer.offerId, StateStore.OptionalSteamID, StateStore.OptionalSteamOS);
            return validateResult;
        }

        private System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> ValidateConsumedSamsungReceipt(Samsung.OwnedProductVo purchasedInfo)
        {
            System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> validateResult = APIManager.Instance.ValidateSamsungReceipt(purchasedInfo.ReceiptId, Target.productId, StateStore.UserEmail, StateStore.UserID, Target.offer.Offer.offerId, StateStore.OptionalSteamID, StateStore.OptionalSteamOS);
            return validateResult;
        }

        private System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> ValidateReceipts(UnityEngine.Purchasing.PurchaseEventArgs args)
        {
#if UNITY_MOBILE
            System.Threading.Tasks.Task<Objects.RequestResponse<Objects.IAPPurchaseResponse>> validateResult = APIManager.Instance.ValidateReceipt(ProductID(args.purchasedProduct.definition.id), StateStore.UserEmail, StateStore.UserID, Target.offer.Offer.offerId, args.purchasedProduct.receipt, StateStore.OptionalPlayFabSessionTicket, StateStore.OptionalSteamID, StateStore.OptionalSteamOS);
            return validateResult;
#else
            return null;
#endif
        }
        #endregion

        /// <summary>
        /// A general function call to restore current purchases. Depending on the mobile store
        /// IAPPurchase is attempting to use, a different method call is used.
        /// </summary>
        public void RestorePurchases()
        {
#if UNITY_MOBILE && UNITY_IOS
            m_StoreController.products.WithID(Constants.guideBookProductId);
            m_AppleExtensions.RestoreTransactions(PurchaseRestored);
#elif UNITY_MOBILE && !UNITY_SAMSUNG
            DorbezaMobileIAP.Instance.OnProductRestored += (string id) => { PurchaseRestored(true, string.Empty); };
            DorbezaMobileIAP.Instance.RestorePurchases(Constants.guideBookProductId);
#elif UNITY_SAMSUNG
            m_StoreController.RetrieveProducts(DorbezaSamsungIAP.Instance.RestorePurchases);
#else
            if (m_StoreExtensionProvider == null)
            {
                Debug.Log("No extensions provider found");
                PurchaseRestored(false, "No extension provider found");
                return;
            }
#endif
        }

        private void PurchaseRestored(bool success, string error)
        {
            onPurchaseItemFailed?.Invoke(null, "Unable to restore purchases");
        }

        #region Product ID Helpers
        private string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        private string Base64Decode(string encodedString)
        {
            var encodedTextBytes = System.Convert.FromBase64String(encodedString);
            return System.Text.Encoding.UTF8.GetString(encodedTextBytes);
        }

        private string ProductID(string product)
        {
            return product = $"{product}.Product";
        }

        private static string RemoveDiacritics(string text)
        {
            string withDiacritics = "ŠŒŽšœžŸ¥µÀÁÂÃÄÅÇÈÉÊËÌÍÎÏÐÑÒÓÔÕÖØÙÚÛÜÝßàáâãäåçèéêëìíîïðñòóôõöøùúûüýÿ";
            string withoutDiacritics = "SOZsozYYuAAAAAAACEEEEIIIIDNOOOOOOUUUUYsaaaaaaaceeeeiiiienoooooouuuuyy";

            text = text.Normalize(System.Text.NormalizationForm.FormD);
            char[] chars = new char[text.Length];

            int charAmount = 0;
            foreach (char c in text)
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    int i;

                    // Do we contain ISO-8859-1?
                    for (i = 0; i < withDiacritics.Length; i++)
                    {
                        if (withDiacritics[i] == c)
                        {
                            chars[charAmount++] = withoutDiacritics[i];
                            break;
                        }
                    }

                    if (i == withDiacritics.Length)
                        chars[charAmount++] = c;
                }
            }

            return new string(chars, 0, charAmount);
        }

        #endregion

        #region Refresh Helpers

        /// <summary>
        /// Called to restart the timer.
        /// </summary>
        public void RestartRefreshTimer()
        {
            if (refreshTimerStarted)
                return;

            refreshTimerStarted = true;
            refreshTime = 0f;
        }

        /// <summary>
        /// Called to stop the timer.
        /// </summary>
        public void StopRefreshTimer()
        {
            refreshTimerStarted = false;
            refreshTime = 0f;
        }

        /// <summary>
        /// Called to determine if the timer has started.
        /// </summary>
        public bool RefreshTimerStarted()
        {
            return refreshTimerStarted;
        }

        /// <summary>
        /// Called to determine if the refresh period is done.
        /// </summary>
        public bool CanRefresh()
        {
            return (refreshTimerStarted && refreshTime >= maxRefreshTime);
        }
        #endregion

        private string GetClientOS()
        {
            return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor ? "win64" : "mac";
        }

        private string GetSteamId()
        {
            if (StateStore.SteamUID != 0)
                return StateStore.SteamUID.ToString();
            else
            {
#if UNITY_MOBILE && UNITY_IOS
                return StateStore.OptionalSteamID;
#else
                return System.Environment.UserName;
#endif
            }
        }

        public void OpenWebCheckout(FlightPass pass)
        {
            var referenceData = EncodeData(new CheckoutData(GetClientOS(), StateStore.UserID, StateStore.UserEmail, GetSteamId(), pass));

            var data = Sites.Links.GAMESERVER_CROSS_PROD_URL.Contains("prod") ? Sites.Links.PAYMENT_PROD_URL : Sites.Links.PAYMENT_QA_URL;
            data += $"/checkout?referenceId={referenceData}&deploy=2022-04-14";
            bool isTest = Core.GlobalState.Instance.StoreEnvironment == Services.StoreEnvironment.SANDBOX;
            if (isTest)
                data += $"&isTest={isTest}";

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent($"OpenWebCheckout-{ProductID(pass.productId)}");
            Firebase.Analytics.Parameter[] errorParams = new Firebase.Analytics.Parameter[3];
            errorParams[0] = new Firebase.Analytics.Parameter("ProductID", pass.productId);
            errorParams[1] = new Firebase.Analytics.Parameter("PassID", pass.pass_id);
            errorParams[2] = new Firebase.Analytics.Parameter("PassName", pass.pass_name);
            APIManager.Instance.Analytics.LogEvent("OpenWebCheckout", errorParams, StateStore.UserID, StateStore.SteamID, null);
            Core.Application.OpenURL(data);
        }

        public static string EncodeData<T>(T data)
        {
            string obj = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            Debug.Log(obj);
            string encoded = Converters.DynamicConverter.Encode(obj);
            return encoded;
        }

        [System.Serializable]
        private class CheckoutData
        {
            public string platform;
            public CheckoutCart[] cart;
            public CheckoutConfig config;
            public CheckoutExtra extra;
            public string email;

            /// <summary>
            /// Constructor that will prefill checkout data for FLIGHT PASSES
            /// </summary>
            /// <param name="_platform">The OS the user is using.</param>
            /// <param name="_uid">The User's UID given by PlayFab.</param>
            /// <param name="_email">The User's email.</param>
            /// <param name="_steamId">The User's steam name.</param>
            /// <param name="_pass">The Flight Pass to buy.</param>
            public CheckoutData(string _platform, string _uid, string _email, string _steamId, FlightPass _pass)
            {
                platform = _platform;
                cart = new CheckoutCart[1] { new CheckoutCart(_platform, _uid, _steamId, _pass.pass_id.ToString(), _pass.pass_name, _pass.pass_cost) };
                config = new CheckoutConfig(_platform, _uid, _steamId);
                extra = new CheckoutExtra { os = _platform };
                email = _email;
            }

            /// <summary>
            /// Constructor that will prefill checkout data for OFFERS
            /// </summary>
            /// <param name="_platform">The OS the user is using.</param>
            /// <param name="_uid">The User's UID given by PlayFab.</param>
            /// <param name="_email">The User's email.</param>
            /// <param name="_steamId">The User's steam name.</param>
            /// <param name="_offer">The Offer to buy.</param>
            public CheckoutData(string _platform, string _uid, string _email, string _steamId, Assets.Scripts.Objects.PlayerOffers _offer)
            {
                platform = _platform;
                cart = new CheckoutCart[1] { new CheckoutCart(_platform, _uid, _steamId, _offer.offerId.ToString(), _offer.name, int.Parse(_offer.price.Replace(".", "").Replace("$", ""))) };
                config = new CheckoutConfig(_platform, _uid, _steamId);
                extra = new CheckoutExtra { os = _platform };
                email = _email;
            }
        }

        [System.Serializable]
        private class CheckoutCart
        {
            public string offerId;
            public string offerTypeId;
            public int quantity;
            public CheckoutCartSummary summary;
            public CheckoutExtra extra;

            /// <summary>
            /// Constructor that will prefill ALL cart generic data.
            /// </summary>
            /// <param name="_platform">The OS the user is using.</param>
            /// <param name="_uid">The User's UID given by PlayFab.</param>
            /// <param name="_steamId">The User's steam name.</param>
            /// <param name="_offerId">The Offer or Flight Pass id.</param>
            /// <param name="_offerName">The Offer or Flight Pass name.</param>
            /// <param name="_priceInCents">The Offer or Flight Pass price in cents.</param>
            public CheckoutCart(string _platform, string _uid, string _steamId, string _offerId, string _offerName, int _priceInCents)
            {
                offerId = _offerId;
                offerTypeId = "WGStore_Products";
                quantity = 1;
                summary = new CheckoutCartSummary
                {
                    gameId = "goosegame",
                    price = _priceInCents,
                    title = _offerName,
                };
                extra = new CheckoutExtra { os = _platform };
            }
        }

        [System.Serializable]
        private class CheckoutCartSummary
        {
            public string gameId;
            public int price;
            public string title;
        }

        [System.Serializable]
        private class CheckoutConfig
        {
            public string storeType;
            public string returnUrl;
            public CheckoutReturnURLParams returnUrlParams;
            public CheckoutCartEmailNote showEmailNote;

            /// <summary>
            /// Constructor that will prefill ALL checkout config data.
            /// </summary>
            /// <param name="_platform">The OS the user is using.</param>
            /// <param name="_uid">The User's UID given by PlayFab.</param>
            /// <param name="_steamId">The User's steam name.</param>
            public CheckoutConfig(string _platform, string _uid, string _steamId)
            {
                storeType = "basic_physical";
                string dynamicUrl = Sites.Links.GAMESERVER_CROSS_PROD_URL.Contains("prod") ? Sites.Links.WEB_PROD_URL : Sites.Links.WEB_QA_URL;
                returnUrl = $"{dynamicUrl}/payment-report";

                returnUrlParams = new CheckoutReturnURLParams(_uid, _steamId, _platform);
                showEmailNote = new CheckoutCartEmailNote(true, "We will send you back an email to permit our partners to validate your personalized *checkout URL*. Be sure to check both inbox and spam folder.");
            }
        }

        [System.Serializable]
        private class CheckoutCartEmailNote
        {
            public bool show;
            public string note;

            /// <summary>
            /// Constructor that will prefill ALL checkout config note data.
            /// </summary>
            /// <param name="_show">Whether to show a note to the user or not.</param>
            /// <param name="_note">The note to show to the user.</param>
            public CheckoutCartEmailNote(bool _show, string _note)
            {
                show = _show;
                note = _note;
            }
        }

        [System.Serializable]
        private class CheckoutExtra
        {
            public string steamUid;
            public string os;
        }

        [System.Serializable]
        private class CheckoutReturnURLParams
        {
            public string data;

            /// <summary>
            /// Constructor that will prefill a Checkout's Return URL parameters.
            /// </summary>
            /// <param name="_uid">The User's UID given by PlayFab.</param>
            /// <param name="_steamId">The User's steam name.</param>
            /// <param name="_os">The OS the user is using.</param>
            public CheckoutReturnURLParams(string _uid, string _steamId, string _os)
            {
                data = $"{System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(new CheckoutReturnUrlData { uid = _uid, steamid = _steamId, os = _os })))}";
            }
        }

        [System.Serializable]
        private class CheckoutReturnUrlData
        {
            public string steamid;
            public string uid;
            public string os;
        }

        public struct IAPPurchase
        {
            #region Fields
            public IAPPurchaseType purchaseType;
            public string productId;
            public ShopPackHandler offer;
            public FlightPass flight;
            #endregion

            #region Functions
            ///<summary>
            ///Constructor that initializes an Offer type of purchase
            ///</summary>
            public IAPPurchase(string _productId, ShopPackHandler _offer)
            {
                purchaseType = IAPPurchaseType.Offer;
                productId = _productId;
                offer = _offer;
                flight = null;
            }

            ///<summary>
            ///Constructor that initializes a Flight Pass type of purchase
            ///</summary>
            public IAPPurchase(string _productId, FlightPass _flight)
            {
                purchaseType = IAPPurchaseType.FlightPass;
                productId = _productId;
                offer = null;
                flight = _flight;
            }

            ///<summary>
            ///Evaluates whether this store purchase has values that aren't null.
            ///</summary>
            ///<returns>True if the Store purchase is missing important information</returns>
            public bool IsEmpty()
            {
                switch (purchaseType)
                {
                    case IAPPurchaseType.Offer:
                        return offer == null;
                    default:
                        return flight == null;
                }
            }

            ///<summary>
            ///Removes all values from this IAP structure
            ///</summary>
            public void Clear()
            {
                purchaseType = IAPPurchaseType.None;
                productId = null;
                offer = null;
                flight = null;
            }
            #endregion
        }

        public enum IAPPurchaseType { None, Offer, FlightPass }

        private enum Shops { iOSIAP, AndroidIAP, SamsungIAP }
    }
}
