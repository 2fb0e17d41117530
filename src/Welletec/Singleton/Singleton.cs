using UnityEngine;

namespace Welletec.Singleton
{
	/// <summary>
	/// シングルトン基底クラス
	/// インスタンスにnullを代入しても初期化はされない
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class Singleton<T> : ISingleton where T : Singleton<T>
	{
		///シングルトンインスタンス
		protected static T mInstance = null;

		/// <summary>
		/// Shared lock object guarding lazy creation in Instance, so two threads cannot both create
		/// an instance.
		/// </summary>
		private static object mLock = new object();

		/// <summary>
		/// コンストラクタ
		/// imprementation
		/// ctor
		/// </summary>
		protected Singleton() { }

		/// <summary>
		/// インスタンス
		/// </summary>
		public static T Instance
		{
			get
			{
				// スレッドセーフ
				// thread safety
				lock (mLock)
				{
					//インスタンスが存在していない場合
					if (mInstance == null)
					{
						// Created by reflection through SingletonCreator, which also calls
						// OnSingletonInit once on the new instance.
						mInstance = SingletonCreator.CreateSingleton<T>();
					}
					return mInstance;
				}
			}
		}

		/// <summary>
		/// シングルトンインスタンスのnull化
		/// </summary>
		public virtual void Dispose()
		{
			// Clearing the field only drops the reference; the next Instance access builds a fresh
			// instance.
			mInstance = null;
		}

		public virtual void OnSingletonInit () {}



	}

	/// <summary>
	/// mono関連を継承しているシングルトン
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class SingletonMono<T>: MonoBehaviour, ISingleton
		where T : SingletonMono<T>
	{
		///シングルトンインスタンス
		protected static T mInstance;

		///<summary>
		///コンストラクタ
		/// imprementation
		///</summary>
		protected SingletonMono() {}

		/// <summary>
		/// インスタンス
		/// </summary>
		public static T Instance
		{
			get
			{
				//インスタンスが存在していない場合
				if( mInstance == null )
				{
					// Reuses an existing scene component if one is found; otherwise a persistent
					// container object is made.
					mInstance = SingletonCreator.CreateSingletonMono<T>();
				}

				return mInstance;
			}
		}

		public virtual void OnSingletonInit()
		{
		}

		protected virtual void OnDestroy()
		{
			// Clears the static reference when the component is destroyed, so a later Instance
			// access finds or creates a new one.
			mInstance = null;
		}
	}








	public class SingletonCreator
	{
		/// <summary>
		///  シングルトン生成 Mono限定
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static T CreateSingletonMono<T>() where T : MonoBehaviour, ISingleton
		{
			// An instance already placed in the scene wins, and in that case OnSingletonInit is
			// not called here.
			T inst = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

			if( inst == null )
			{
				GameObject container = new GameObject("[Singleton] " + typeof(T).Name);
				// The container survives scene loads, so a created singleton lives for the whole
				// session.
				UnityEngine.Object.DontDestroyOnLoad(container);

				inst = container.AddComponent<T>();
				inst.OnSingletonInit();
			}
			return inst;
		}

		/// <summary>
		///  シングルトン生成　NonMono限定
		/// リフレクションを使用してインスタンス生成
		/// 引数無しコンストラクタ()必須
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static T CreateSingleton<T>() where T : class, ISingleton
		{
			//コンストラクタをすべて取得する。
			System.Reflection.ConstructorInfo[] ctors =  typeof(T).GetConstructors(
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

			//コンストラクタ()を探す
			System.Reflection.ConstructorInfo ctor
				= System.Array.Find(ctors, c => c.GetParameters().Length == 0);
			// デフォルトコンストラクタ無し時エラー
			if( ctor == null )
			{
				throw new System.Exception("Non-public ctor() not found! in " + typeof(T));
			}
			T inst = ctor.Invoke(null) as T;
			inst.OnSingletonInit();

			return inst;
		}
	}
}
