namespace Norvaren
{
	public class Singleton<T> where T : class, new()
	{
		static T instance;

		public static T Inst
		{
			get
			{
				return getInstance();
			}
		}

		public Singleton()
		{
		}

		public static T getInstance()
		{
			T obj = instance;
			// Built on first access; every later call returns that same object.
			if (obj == null)
			{
				obj = new T();
				instance = obj;
			}
			return obj;
		}
	}
}
