/*
 * Base class that gives each TorteriaBehaviour subtype T one shared instance that survives scene
 * loads. On first use, Instance creates it by finding or making a GameObject named after T and
 * then getting or adding the component. Awake lets a copy placed in a scene claim the slot, or
 * destroys any later duplicate. ReleaseInstance, which OnDestroy also reaches, destroys the object
 * and clears the static fields so the next Instance access builds a fresh one.
 */
using UnityEngine;
namespace Torteria
{
	/// <summary>
	/// シングルトンを作るのに継承するクラス.
	/// </summary>
	public class Singleton<T>: TorteriaBehaviour where T : TorteriaBehaviour
	{
		/// <summary>
		/// Static fields are separate for every closed type T, so each subclass has its own
		/// instance.
		/// </summary>
		protected static T instance_ = null;								//シングルトンにて、内部で保持・管理しているインスタンス.
		private static GameObject baseGameObject_ = null;					//参照が外れないようにキャッシュするゲームオブジェクト.
		private bool isReleased = false;

		/// <summary>
		/// Instanceを取得する.
		/// </summary>
		/// <value>The instance.</value>
		public static T Instance
		{
			get
			{
				if( null == instance_ )
				{
					Create();
				}
				return instance_;
			}
		}

		/// <summary>
		/// シングルトンを作る
		/// </summary>
		public static void Create()
		{
			if ( null == instance_ )
			{
				string name = typeof(T).Name;
				
				//インスタンスが無ければ作成.
				baseGameObject_ = GameObject.Find (name );
				if (null == baseGameObject_) {
					baseGameObject_ = new GameObject (name);
				}
				instance_ = baseGameObject_.GetComponent <T> ();
				if (null == instance_) {
					instance_ = baseGameObject_.AddComponent <T> ();
					DontDestroyOnLoad (instance_);
				}
			}
		}

		/// <summary>
		/// インスタンスがあるかチェック
		/// </summary>
		public static bool CheckInstance()
		{
			if (instance_ == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Mono継承のAwake契機で保持しているインスタンスを初期化する.
		/// 継承先でAwakeを使用する場合にはMonoBehaviourを継承せずにこちらを意識して呼び出すように調整して下さい.
		/// </summary>
		/// <returns>自分自身の型</returns>
		protected virtual void Awake()
		{
			if (null != instance_ && instance_ != this)
			{
				//ゲームオブジェクターが単体コンポーネントならゲームオブジェクトから削除するようにする
				if(GetComponents<Component>().Length == 2 )
				{
					Destroy(gameObject);
				}else{
					Destroy (this);
				}
				
				return;
			}
			instance_ = this as T;
			DontDestroyOnLoad ( instance_ );

		}

		/// <summary>
		/// シングルトンを破棄
		/// </summary>
		public virtual void ReleaseInstance()
		{
			isReleased = true;

			// Only Create sets baseGameObject_, so for an instance that claimed itself in Awake
			// only the component is destroyed.
			if (null != baseGameObject_) {
				//差分元が指定されていればそちらを破棄
				Destroy(baseGameObject_);
			}else{
				//差分元が指定されていなければ自分を破棄
				Destroy(instance_);
			}
			instance_ = null;
			baseGameObject_ = null;
		}


		/// <summary>
		/// 周囲でシングルトンが使用されていない場合は保持しているシングルトンを開放する.
		/// </summary>
		private void OnDestroy()
		{
			if( instance_ == this && isReleased == false )
			{
				//破棄していない状況で万が一OnDestroyが呼ばれた場合には開放シーケンスへ
				//（シーン遷移等で保持しているゲームオブジェクトが参照が外れるのに対応するため.）
				ReleaseInstance();
			}
		}

		protected _COMP RegistComponent<_COMP>() where _COMP : Component
		{
			_COMP comp = gameObject.GetComponent<_COMP>();
			if(comp == null)
			{
				comp = gameObject.AddComponent<_COMP>();

			}

			return comp;
		}

	}
}
