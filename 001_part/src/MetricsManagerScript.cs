/*
 * Acts as a single scene-persistent component that gathers analytics events and exchanges them
 * with a metrics server through DataExchange. Start runs as a coroutine: an optional key exchange,
 * then a client-config request, each awaited frame by frame. FixedUpdate keeps the exchange idle
 * until both finish. The parsed config decides which metric ids are sent and supplies coupons and
 * banners. A copy is saved in PlayerPrefs and reused when the request fails. Static members
 * forward to the one stored instance, so they need Awake to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;
using Random = UnityEngine.Random;

public class MetricsManagerScript: MonoBehaviour {

    public struct Banner {
        public string checksum;
        public long width;
        public long height;
        public string imageUrl;
        public string targetUrl;
        public long bannerId;
    }

    public string URL = "http://metrics.example/metrics.php";
    public string FacebookAppID = string.Empty;
    public bool autoPromptFacebook = false;
    public int netQueryLimiterInFrames = 60;
    public int netQueryErrorLimiterInFrames = 1800;
    public int maxQueueSize = 1000;
    public int version = 0;
    public string newsletterAppId = "Metrics";
    public bool useCryptoByDefault = true;

    /// <summary>
    /// Set by Awake; every static accessor dereferences it, so calling them before any instance has
    /// awoken throws NullReferenceException, which IsAvailable lets callers check.
    /// </summary>
    private static MetricsManagerScript _instance;
    private MetricsGUID guid;
    private DataExchange dataEx;
    private MetricsCrypto crypto;
    
    private bool waitingForKeys = false;
    private bool gotClientConfig = false;

    public static event Action<bool> ClientConfigReceivedEvent;
    
    #region serverside settings
    private IDictionary<string, object> config = new Dictionary<string, object>();
    private IList<Banner> banners = new List<Banner>();
    #endregion

    /// <summary>
    /// Starts true and becomes false only when the server answered; Start sends device data only in
    /// that case.
    /// </summary>
    private bool cachedConfig = true;
    /// <summary>
    /// Filled from the config's metrics list; CreateMetricQuery drops any metric id not in it, so
    /// events triggered before the config arrives are discarded.
    /// </summary>
    private HashSet<int> activeMetrics = new HashSet<int>();

    /// <summary>
    /// Maps coupon code to an integer flag; codes known only from the plain coupon list get flag 0.
    /// </summary>
    private Dictionary<string, int> coupons = new Dictionary<string, int>();

    public static int Version { 
        get { return _instance.version; } 
        set { _instance.version = value; } 
    }

    public static string NewsletterAppId {
        get { return _instance.newsletterAppId; }
        set { _instance.newsletterAppId = value; }
    }

    private static string GUID {
        get { return _instance.guid.ToString(); }
    }

    private static DataExchange DataEx { get { return _instance.dataEx; } }
    private static MetricsCrypto Crypto { get { return _instance.crypto; } }

    public static bool IsAvailable { get { return _instance != null; } }

    public void Awake() {
        // A second instance only logs; it still replaces the stored instance, so the newest
        // component wins.
        if (_instance != null) {
            Debug.LogError("MetricsManager already exists!");
        }
        _instance = this;
        MonoBehaviour.DontDestroyOnLoad(gameObject);

        guid = new MetricsGUID();
        dataEx = new DataExchange(this);
        crypto = new MetricsCrypto(dataEx);
    }

    public IEnumerator Start() {
        if(useCryptoByDefault) {
            waitingForKeys = true;
            // Both callbacks clear waitingForKeys, so a failed exchange still lets startup
            // continue to the config request.
            crypto.ExchangeKeys(() => {
                waitingForKeys = false;
                if(Debug.isDebugBuild) {
                    Debug.Log ("Keys exchanged");
                }
            },
            (string error)=> {
                if(Debug.isDebugBuild) {
                    Debug.LogWarning(error);
                }
                waitingForKeys = false;
            });

            while(waitingForKeys) {
                yield return new WaitForEndOfFrame();
            }
        }

        GetClientConfig();

        // If neither the server nor a saved copy yields a config, gotClientConfig stays false and
        // this loop keeps waiting; a later RefreshClientConfig call can release it.
        while(!gotClientConfig) {
            yield return new WaitForEndOfFrame();
        }
        //send device infos
        if(!cachedConfig) {
            SendDeviceInfos();
            if(autoPromptFacebook)
                SendFacebookInfos();
        }
    }

    public void FixedUpdate() {
        // DataEx.Update is held back until keys and config are settled, so queued data is not
        // processed earlier.
        if(waitingForKeys || !gotClientConfig)
            return;

        DataEx.Update();
    }

    public static void Enable() {
        if(_instance != null) {
            _instance.enabled = true;
        }
    }

    public static void Disable() {
        if(_instance != null) {
            _instance.enabled = false;
        }
    }

	private void GetClientConfig()
	{
		//send client config
		var opts = new Dictionary<string,string>
		{
			{"action","clientConfig"},
			{"device", GUID},
			{"group", Metrics.CurrentGroup.ToString(CultureInfo.InvariantCulture)},
			{"width", Screen.currentResolution.width.ToString(CultureInfo.InvariantCulture)},
			{"height", Screen.currentResolution.height.ToString(CultureInfo.InvariantCulture)},
			{"os", "android"}
		};
		
		// On failure the config saved by the last successful parse is loaded instead; cachedConfig
		// records which source fed ParseClientConfig.
		dataEx.SendData<Dictionary<string,object>>(opts,response=>{
			cachedConfig = false;
			ParseClientConfig(response);
		},error => {
			cachedConfig = true;
			string savedJson = PlayerPrefs.GetString("ClientConfig", string.Empty);
			Dictionary<string, object> savedConfig = Json.Deserialize(savedJson) as Dictionary<string, object>;
			ParseClientConfig(savedConfig);
		});
	}

    private void ParseClientConfig(Dictionary<string, object> data) {
        if(data == null)
            return;

        // Config is replaced wholesale, but activeMetrics, coupons and banners below are added to,
        // not cleared, across refreshes.
        config = new Dictionary<string,object>();

        foreach(KeyValuePair<string, object> kvp in data) {
            config[kvp.Key] = kvp.Value;
        }

        if(config.ContainsKey("metrics")) {
            var metricsList = config["metrics"] as List<object>;
            if(metricsList != null) {
                // Elements are unboxed as long before narrowing to int.
                foreach(long metricId in metricsList) {
                    activeMetrics.Add((int) metricId);
                }
            }
        }

        // The plain coupon list is used only when couponFlags is absent.
        if(config.ContainsKey("coupons") && !config.ContainsKey("couponFlags")) {
            var couponList = config["coupons"] as List<object>;
            if(couponList != null) {
                foreach(string s in couponList) {
                    coupons[s] = 0;
                }
            }
        }

        if(config.ContainsKey("couponFlags")) {
            var couponDict = config["couponFlags"] as Dictionary<string, object>;
            if(couponDict != null) {
                foreach(KeyValuePair<string, object> kvp in couponDict) {
                    int flag;
                    // Values go through ToString and then parsing, so numbers and numeric strings
                    // both work. For example, {A: 3, B: "x"} stores A=3 and skips B.
                    if(Int32.TryParse(kvp.Value.ToString(), out flag)) {
                        coupons[kvp.Key] = flag;
                    }
                }
            }
        }

        if(config.ContainsKey ("banners")) {
            var banner = config["banners"] as List<object>;
            if(banner != null) {
                // Each banner entry must carry all six keys with matching types; the indexer and
                // casts supply no defaults.
                foreach(Dictionary<string,object> dict in banner) {
                    var b = new Banner();
                    b.checksum = (string) dict["checksum"];
                    b.width = (long) dict["width"];
                    b.height = (long) dict["height"];
                    b.imageUrl = (string) dict["imageUrl"];
                    b.targetUrl = (string) dict["targetUrl"];
                    b.bannerId = (long) dict["bannerId"];
                    banners.Add(b);
                }
            }
        }

        // Setting this releases Start's wait loop and lets FixedUpdate drive DataEx.
        gotClientConfig = true;

        // Saving happens on both paths, so after a failed request the saved copy is read back and
        // rewritten unchanged.
        PlayerPrefs.SetString("ClientConfig", Json.Serialize(config));

        // Subscribers receive true when the values came from the saved copy rather than the
        // server.
        if(ClientConfigReceivedEvent != null) ClientConfigReceivedEvent(cachedConfig);
    }

    public static IList<Banner> GetBanners() {
        return _instance.banners;
    }

    public static T GetConfig<T>(string key) where T : class {
        object result = null;
        _instance.config.TryGetValue(key, out result);
        // Returns null both when the key is missing and when the stored value is not a T.
        return result as T;
    }

    public static T GetConfig<T>(string key, T defaultValue) where T : struct {
        object result = null;
        if(!_instance.config.TryGetValue(key, out result)) {
            return defaultValue;
        }
        // A key present with a null value also yields defaultValue through the nullable
        // conversion.
        return (T?) result ?? defaultValue;
    }

    public static void RefreshClientConfig() { 
        _instance.GetClientConfig();
    }

    #region Metrics trigger
    /// <summary>
    /// Every overload without a selector passes 0.
    /// </summary>
    public static void Trigger(Metrics.Event metric) {
        Trigger(metric, 0);
    }
    public static void Trigger(Metrics.Event metric, int selector) {
        _instance.CreateMetricQuery((int) metric, string.Empty, selector);
    }
    public static void Trigger(Metrics.Integer metric, int val) {
        Trigger(metric, val, 0);
    }
    public static void Trigger(Metrics.Integer metric, int val, int selector) {
        _instance.CreateMetricQuery((int) metric, val.ToString(CultureInfo.InvariantCulture), selector);
    }

    public static void Trigger(Metrics.Float metric, float val) {
        Trigger(metric, val, 0);
    }
    public static void Trigger(Metrics.Float metric, float val, int selector) {
        // Invariant formatting keeps a dot as the decimal separator, e.g. 1.5 rather than 1,5,
        // whatever the device locale.
        _instance.CreateMetricQuery((int) metric, val.ToString(CultureInfo.InvariantCulture), selector);
    }

    public static void Trigger(Metrics.String metric, string val) {
        Trigger(metric, val, 0);
    }
    public static void Trigger(Metrics.String metric, string val, int selector) {
        _instance.CreateMetricQuery((int) metric, val, selector);
    }
    #endregion
    
    private void CreateMetricQuery(int metric, string value, int selector) {
        if(!activeMetrics.Contains(metric)) {
            return;
        }

        // The timestamp uses DateTime.Now.ToString() in the device's current culture, unlike the
        // invariant formatting of the other fields.
        Dictionary<string, string> param = new Dictionary<String,string>{
            {"device", GUID},
            {"action", "event"},
            {"event", metric.ToString(CultureInfo.InvariantCulture)},
            {"value", value},
            {"timestamp", DateTime.Now.ToString()},
            {"frame", Time.frameCount.ToString(CultureInfo.InvariantCulture)},
            {"selector", selector.ToString(CultureInfo.InvariantCulture)},
            {"version", version.ToString(CultureInfo.InvariantCulture)}
        };

        // Goes through the queueable path, without callbacks, instead of SendData.
        DataEx.SendQueueableData(param);
    }

    public static void SendUserInfos(long facebookID, DateTime birthday, char gender) {
        // Birthday uses the universal sortable pattern: year-month-day, hours:minutes:seconds,
        // then Z.
        var param = new Dictionary<string, string> {
            {"device", GUID},
            {"action", "userData"},
            {"facebookID", facebookID.ToString(CultureInfo.InvariantCulture)},
            {"birthday", birthday.ToString(DateTimeFormatInfo.InvariantInfo.UniversalSortableDateTimePattern)},
            {"gender", gender.ToString()}
        };

        DataEx.SendQueueableData(param);
    }

    private void SendFacebookInfos() {
        
        // Convert.ToInt64 accepts the flag whether it was parsed as a number or a numeric string;
        // zero or a missing key means no dialog opens.
        if(config.ContainsKey("fb") && Convert.ToInt64(config["fb"]) != 0) {
            // The redirect's own query string is percent-encoded (?, = and &), so it stays inside
            // redirect_uri and carries the device id back to the metrics URL.
            Application.OpenURL("https://www.facebook.com/dialog/oauth?client_id=" + FacebookAppID +
                                "&redirect_uri=" + URL + "%3Faction%3Duser%26device%3D" + guid +
                                "&scope=user_birthday");
        }
    }

    public static void RedeemCoupon(string code, Action<string,int> callback, Action<string> errorCallback) {
        var p = new Dictionary<string, string> {
            {"action", "redeemCoupon"},
            {"device", GUID},
            {"code", code },
            {"group", ((int) Metrics.CurrentGroup).ToString()}
        };

        DataEx.SendData<Dictionary<string,object>>(p, response => {
            // A response without a coupon key, or with an empty code, goes to errorCallback;
            // transport errors reach errorCallback directly through SendData.
            if(!response.ContainsKey("coupon")) {
                if(errorCallback != null) {
                    errorCallback("Invalid coupon config info");
                }
                return;
            }
            var c = (string) response["coupon"];
            if(!String.IsNullOrEmpty(c)) {
                int f = 0;
                if(response.ContainsKey("couponFlag")) {
                    // A missing or unparseable flag leaves f at 0.
                    Int32.TryParse(response["couponFlag"].ToString(), out f);
                }
                _instance.coupons[c] = f;
                if(callback != null) {
                    callback(c, f);
                }
            } else {
                if(errorCallback != null) {
                    errorCallback("Invalid coupon config info");
                }
            }
        }, errorCallback);

    }

    public static Dictionary<string,int> GetCoupons() {
        // Returns the live dictionary, not a copy, so changes made by callers alter the stored
        // coupons.
        return _instance.coupons;
    }
    
    private void SendDeviceInfos() {
        var param = new Dictionary<string, string> {
            {"device", GUID},
            {"action", "device"},
            {"os",SystemInfo.operatingSystem},
            {"width", Screen.currentResolution.width.ToString(CultureInfo.InvariantCulture)},
            {"height", Screen.currentResolution.height.ToString(CultureInfo.InvariantCulture)},
            {"model", SystemInfo.deviceModel}
        };

        DataEx.SendQueueableData(param);
    }

    public static void GetCustomTable(string tableName, string[] fields, string[] constraints, Action<List<object>> callback, Action<string> errorCallback) {
        var param = new Dictionary<string,string>() {
            {"action", "getCustomTable"},
            {"group", Metrics.CurrentGroup.ToString()},
            {"table", tableName}
        };

        // Empty arrays omit the key entirely, and the values are comma-joined, e.g. fields {id,
        // name} become "id,name".
        if(fields.Length > 0) {
            param["fields"] = String.Join(",", fields);
        }
        if(constraints.Length > 0) {
            param["constraints"] = String.Join(",", constraints);
        }

        DataEx.SendData<List<object>>(param, response => {
                if(callback != null) {
                    callback(response);
                }
            }, errorCallback);
    }

    public static void RegisterNewsletter(string email) {
        var param = new Dictionary<string, string> {
            {"action", "newsletter"},
            {"email", email },
            {"appid", NewsletterAppId }
        };

        DataEx.SendQueueableData(param);
    }

    public static void ExchangeKeys(System.Action callback, System.Action<String> errorCallback) {
        // Allows another key exchange after startup; it does not set waitingForKeys, so
        // FixedUpdate keeps running meanwhile.
        Crypto.ExchangeKeys(callback, errorCallback);
    }
}
