namespace Welletec.Singleton
{
	/// <summary>
	/// シングルトン共通インターフェース
	/// </summary>
	public interface ISingleton
	{
		void OnSingletonInit();
	}
}
