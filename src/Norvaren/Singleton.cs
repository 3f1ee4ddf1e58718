/*
 * Lazily creates one shared T per closed type on first access through Inst or getInstance.
 */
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
			T current = instance;
			if (current == null)
			{
				current = new T();
				instance = current;
			}
			return current;
		}
	}
}
