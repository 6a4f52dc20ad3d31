using UnityEngine;
using GameKit;
using System;

/// <summary>
/// Shows the splash, runs one-time startup (ads, analytics, save load) once the splash animation
/// ends, then hands over to the title screen.
/// </summary>
public class SplashController : SceneController {
	// 画面が表示されているかどうか？
	private bool mIsAppear = false;
	// スプラッシュの演出が完了しているかどうか？
	private bool mAnimationFinished = false;
	// 画面遷移済みかどうか？
	private bool mSwitched = false;
	// スプラッシュ画面を格納するゲームオブジェクト
	private GameObject mRootObject;
	// 初期化済みかどうか
	private bool mInit = false;

	/// <summary>
	/// 画面の名前を出力する
	/// </summary>
	public static string SceneName {
		get {
			return "Splash"; 
		} 
	}

	private void Awake() {
		mIsAppear = false;
	}

	
	//毎フレーム呼ばれる.Behaviourが有効ならば,毎フレーム呼ばれる
	void Update () {
		
		// 表示中でなければ
		if( mIsAppear == false ) {
			// 何もしない
			return;
		}

		// アニメーションが終了して、まだ、初期化が終わっていなければ初期化処理を走らせる
		if( mAnimationFinished && mInit == false ) {
			//GameDataを初期化
			Init ();
			
			// パーティトラック
			Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");

			// GA
			GameObject.FindObjectOfType<GoogleAnalyticsV3>().DispatchHits();
			
			// アプリ起動計測
			GoogleAnalyticsV3.getInstance().StartSession();
			
			// 初期化済みフラグを立てる
			mInit = true;
		}
		// アニメーションが終了して、まだ、画面遷移が済んでいなければ
		if( mAnimationFinished && mSwitched == false ) {
			// 画面遷移を開始する
			mSwitched = true;
			// mSwitched is set before the switch so later frames never request the title
			// controller a second time.
			Locator.SharedInstance.ActivateController<TitleController>(null);
		}
	}

	/// <summary>
	/// スプラッシュの演出が完了したタイミングでコールバックされる
	/// </summary>
	public void FinishAnimation() {
		
		// アニメーションが終了したことにする
		mAnimationFinished = true;
	}

	
	//=======================================
	// 継承メソッド(GameKit.SceneController)
	//=======================================
	/// <summary>
	/// Raises the create event.
	/// 
	/// このメソッドが発火するタイミングで初期化を行います
	/// </summary>
	public override void OnCreate() {
		// Resetting here lets the same controller run the splash again if it is recreated.
		mAnimationFinished = false;
		mSwitched = false;
		mInit = false;
	}
	
	/// <summary>
	/// Raises the will appear event.
	/// 
	/// 表示を開始した直後にビューのチェックを行う
	/// </summary>
	/// <param name="parameterObject">Parameter object.</param>
	/// <param name="completion">Completion.</param>
	public override void OnWillAppear( object parameterObject, Action<bool> completion ) {
		
		completion( true );
	}
	
	/// <summary>
	/// Raises the appear event.
	/// 
	/// 表示終了後のチェックを行う
	/// </summary>
	public override void OnAppear() {
		
		// 子になにもなければ
		Transform child = transform.FindChild( "SplashRoot" );
		// Reuses an existing SplashRoot child instead of instantiating a second copy from the
		// prefab.
		if( child == null ) {
			// プレハブからインスタンスを生成して追加する。
			mRootObject = Instantiate( Resources.Load<GameObject>( "Splash/SplashRoot" ) ) as GameObject;
			mRootObject.transform.parent = transform;
			mRootObject.SetActive( true );
		}
		else
		{
			mRootObject = child.gameObject;
		}
		
		// Update does nothing until this flag is set, so startup work never begins before the view
		// has appeared.
		mIsAppear = true;
	}
	
	/// <summary>
	/// Raises the disappear event.
	/// 
	/// 非表示を開始する直前にビューのチェックを行う
	/// </summary>
	public override void OnDisappear() {
		
		mIsAppear = false;
	}
	
	/// <summary>
	/// Raises the did disappear event.
	/// 
	/// 非表示終了後のチェックを行う
	/// </summary>
	public override void OnDidDisappear() {
		// 初期化
		mAnimationFinished = false;
		// mInit is not reset, so startup work runs only once per controller creation even if the
		// splash is shown again.
		mSwitched = false;
		
		// 生成物を解放
		if( mRootObject != null ) {
			Destroy( mRootObject );
		}
	}
	
	/// <summary>
	/// Raises the cancel will appear event.
	/// </summary>
	public override void OnCancelWillAppear() {
	}
	
	/// <summary>
	/// Loads saved progress only when TryLoad returns a dictionary; with none, GameData keeps its
	/// current values.
	/// </summary>
	public static void Init() {
		//初期化
		IMobile.Init();
		GameSocial.Instance.Init( delegate( bool success ) { HideNavigationBar.Instance.Execute(); });
		Lang.InitializeLocalization();
		
		var dic = SaveData.TryLoad();
		if(dic != null)
			GameData.Instance.Deserialize(dic);
	}
}
