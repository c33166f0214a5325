using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Singleton bridge to the Android host activity. Each call reaches UnityPlayer.currentActivity and
/// only calls into it when that object is non-null. Several calls are gated on the qudao channel
/// value.
/// </summary>
public class Constant : MonoBehaviour { // 单例类 提供与android交互功能

    public int nStatus;
    public static Constant instance; // 创建单例 instance 用来获取这个类
    public static bool ShowVideo = true;
    public static bool isFirst = true ;
    public static string Language = "zh";
    public GameObject ironLoading;

    /// <summary>
    /// Fired when a rewarded video completes, or straight away when ShowVideo is false. Awake
    /// creates it if the inspector left it null.
    /// </summary>
    public UnityEvent videoRewarded;

    public bool bReward = true;
    public bool bJiFei = true;

    public enum QuDaoType {
        TEST = 0,
        HUAWEI,
        OPPO,
        VIVO
    }

    public QuDaoType qudao;

    private void Awake() {
        instance = this;
        Debug.Log("Constant Start");
        if (videoRewarded == null) {
            videoRewarded = new UnityEvent();
        }
        
        // The prefab is loaded from Resources, so whatever the inspector assigned here is
        // replaced. showLoading depends on this load succeeding.
        ironLoading = Resources.Load<GameObject>("ironLoading"); 
    }

    void Start()
    {
    }

    public int getStatus()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo)
        {
            // The value comes from a static Java method. If jo is null, the last cached nStatus is
            // returned instead.
            nStatus = jo.CallStatic<int>("getStatus");
        } 
        return nStatus;
    }

    public bool getReward() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
                                                                                   //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            // Without a host activity, the cached bReward is returned. It starts true.
            bReward = jo.CallStatic<bool>("getReward");
        }
        return bReward;
    }

    public bool getJiFei() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            // Without a host activity, the cached bJiFei is returned. It starts true.
            bJiFei = jo.CallStatic<bool>("getJiFei");
        }
        return bJiFei;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 点击隐私政策或版本公告
    /// </summary>
    public void clickYS() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.CallStatic("clickYS");
        }
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void exit() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.CallStatic("exit");
        }
    }

    /// <summary>
    /// 跳转游戏中心
    /// </summary>
    public void jumpGame() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.CallStatic("jumpGame");
        }
    }

    /// <summary>
    /// 打开视频广告
    /// </summary>
    public void openVideo() {
        // With videos off, the reward is granted synchronously and no ad is shown, so listeners
        // must handle being invoked inside this call.
        if (ShowVideo == false)
        { 
            instance.videoRewarded.Invoke();
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            // An instance call on the activity, unlike getStatus and the other getters, which use
            // CallStatic.
            jo.Call("openVideo");
        }
    }

    /// <summary>
    /// 打开插屏广告
    /// </summary>
    public void openInsert(int num = 0) {
        // Only the HUAWEI channel shows this interstitial. On every other channel it does nothing.
        if (instance.qudao != QuDaoType.HUAWEI)return;
        Debug.Log("openinsert");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("openInsert", num);
        }
    }
    /// <summary>
    /// The OPPO-only variant. It calls the same host method, "openInsert", and passes num through.
    /// </summary>
    public void openInsertOP(int num = 0) {
        if (instance.qudao != QuDaoType.OPPO) return;
        Debug.LogWarning("openInsertOP" + num);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("openInsert", num);
        }
    }

    /// <summary>
    /// 打开banner广告
    /// </summary>
    public void openBanner() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            // setScene is sent before the banner call: 1 when opening, 0 when destroying.
            jo.Call("setScene",1);
            jo.Call("openBanner");
        }
    }
    /// <summary>
    /// 销毁banner广告
    /// </summary>
    public void destroyBanner() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("setScene", 0);
            jo.Call("destroyBanner");
        }
    }

    /// <summary>
    /// 连接内购统计
    /// </summary>
    public void budan() {
        // Only HUAWEI. It calls the host's "init2".
        if (instance.qudao != QuDaoType.HUAWEI) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        if (null != jo) {
 
            jo.Call("init2");
        }
    }


    /// <summary>
    /// 支付
    /// </summary>
    public void pay(int num = 0) {
        // Only HUAWEI. On other channels the purchase is never started, so no success callback
        // follows.
        if (instance.qudao != QuDaoType.HUAWEI) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("pay", num);
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void gameOver() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("gameOver");
        }
    }

    /// <summary>
    /// 改变计费状态
    /// </summary>
    public void changeState(int num) {
        // Only VIVO forwards the state change to the host.
        if (instance.qudao != QuDaoType.VIVO) return;
        Debug.Log(num);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("changeState", num);
        }
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void showTip(string num) {
        Debug.Log(num);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // <= "com.unity3d.player" 这个是Unity导出JAR的包名 ；UnityPlayerActivity 是主Acivity（程序入口名）
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // <= "currentActivity" 这个是指导出的Assets中的Android工程中的Acivity名
        //null != jo是为了，当你主动退出JAR 工程后的安全操作/也就是只有当 Android 工程存在时 才执行
        if (null != jo) {
            jo.Call("showTip",num);
        }
    }

    /// <summary>
    /// 显示加载界面
    /// </summary>
    public void showLoading(int scene, string path = "Canvas") {

        // path must name an existing object, because GameObject.Find returns null otherwise and
        // .transform throws.
        GameObject q = Instantiate(ironLoading, Vector3.zero,  Quaternion.identity, GameObject.Find(path).transform);
        // Zero offsets stretch the loading screen over the parent, provided its anchors stretch.
        q.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
        q.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        // init starts the delayed scene load. The prefab must carry an ironloading component.
        q.GetComponent<ironloading>().init(scene);
    }
}
