/*
 * Base for UI windows. Each window registers with UIManager on Awake and loads its WindowView
 * prefab from Resources/UI/<winName> on the first Show. Show and Hide toggle the view and, if
 * flagged, the feature banner. Register runs once per loaded view, guarded by hasRegister. When a
 * window opened from another window hides, it hands that caller to UIManager.PopWinBack. On low
 * quality, windows marked hideWhenPoorPhone destroy their view on Hide and reload it on the next
 * Show.
 */
using UnityEngine;

//---------------------- 注意脚本依赖关系  WindowBase -》WindowView  --------
public class WindowBase : MonoBehaviour
{
	public enum EscapeDoing//按ESC键干什么
	{
		Nothing,
		Hide,
	}
	
	
	public EscapeDoing 	onEscapeDoing = EscapeDoing.Nothing;
	
	
	public WindowName winName;//后台所有窗口类不同的类型名
	
	public bool hideWhenPoorPhone ;//是否在低配手机上隐藏时卸载
	
	public bool isShowFeatureView;//底部banner广告要不要显示
	
	
	internal bool isShowing = false;//是否在显示界面
	internal bool hasRegister = false;
	
	public WindowView view ;//_Win带view的前缀WindowView 脚本的对象名字
	
	internal WindowBase callerWin;//从哪个窗口来到该窗口
	
	public virtual void Awake()
	{
		Singleton<UIManager>.Instance.AddWindow(winName,this);//窗口注册,传该窗口类的类型(名如:AchievementWin)及窗口类的控制脚本
	}
	
	//继承类需要主动调用的时候,得查看是否已经Awake过了
	public virtual void Show()
	{
		if(view == null)
		{
			LoadView();
		}
		
		// The check runs on every Show, so a view reloaded after a low-quality Hide gets
		// registered again.
		if(!hasRegister && view != null)
		{
			Register();
			hasRegister = true;
		}
		
		// isShowing stops a repeated Show from re-showing the view, but the banner call below
		// still runs every time.
		if(view != null && ! isShowing)
		{
			view.Show();
		}
		
		// This is set even when no view could be loaded.
		isShowing = true;
		
		
		
		//是不是显示广告
		if(isShowFeatureView)
			Platform.ShowFeatureView();
	}
	
	//调用之前要得到来自的窗口的窗口类型WindowBase
	public virtual void Show(WindowBase caller)
	{
		callerWin = caller;//把调用自己的窗口记为父窗口
		Show();
	}
	
	void OnDestroy()
	{
		if(isShowing && isShowFeatureView )
			Platform.HideFeatureView();
		
		Singleton<UIManager>.Instance.DeleteWin(winName);//从UIManager中注销该窗口
	}
	
	// callerWin 是一个  WindowBase 类
	public virtual void Hide()
	{
		// Needs a loaded view, so Show must have found the prefab first.
		view.Hide();
		
		
		//是不是销毁对象
		if(hideWhenPoorPhone && QualityManager.CurrentQuality == Quality.Low)//低配机器
		{
			GameObject.Destroy(view.gameObject);
			// Clearing the flag and the view makes the next Show load and register a fresh copy.
			hasRegister = false;
			view = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();//让系统自动调用一次垃圾收集器来清理资源
		}
		isShowing = false;//界面隐藏
		
		//是不是隐藏广告
		if(isShowFeatureView)
		{
			Platform.HideFeatureView();//隐藏底部的banner广告
		}
		
		//window back,回退到上个窗口
		if(callerWin != null)
		{
			Singleton<UIManager>.Instance.PopWinBack(callerWin);
		}
	}
	
	public virtual void ChildWinBack(WindowBase child)
	{
		if(isShowFeatureView)
			Platform.ShowFeatureView();
		
		// When a child window returns, the first CommonHead under this window is refreshed.
		CommonHead h = this.gameObject.GetComponentInChildren<CommonHead>();
		if(h)
		{
			h.Refresh();
		}
		
	}
	
	//子类需要去重写该方法
	//按esc的时候, 将会调用这个方法.
	public virtual void OnEscape()
	{
		if(onEscapeDoing == EscapeDoing.Hide)
		{
			Hide();	
		}
	}
	
	//子类重写这个函数
	protected virtual void Register()
	{
	}
	
	#region 自动加载view：从Resources/UI/窗口名 实例化
	protected void LoadView()
	{
		// e.g. winName AchievementWin loads Resources/UI/AchievementWin.
		string path = "UI/" + winName.ToString();
		GameObject prefab = Resources.Load(path) as GameObject;
		if(prefab == null)
		{
			Debug.LogError("Path error! Can't find view prefab in path" + path);
			return;
		}
		GameObject go = NGUITools.AddChild(gameObject,prefab);
		view = go.GetComponent<WindowView>();
		if(view == null)
		{
			// A prefab without WindowView is left inactive and view stays null, so Show then skips
			// Register and view.Show.
			Debug.LogError("Miss Script! Can't find WindowView Script in "+go.name);
			go.SetActiveRecursively(false);
			return;
		}
		
		// The new view starts inactive with isShowing false, so the Show that loaded it activates
		// it.
		go.SetActiveRecursively(false);
		isShowing = false;
	}
	#endregion
}
