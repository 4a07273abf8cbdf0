/*
 * Caches one object per key: a missing key is built once by the subclass's CreateObject and
 * stored, so later lookups reuse it.
 */
using System.Collections.Generic;

namespace VideoClient
{
	public abstract class BaseFactory<Key, Value>
	{
		private Dictionary<Key, Value> instanceMap;

		public BaseFactory()
		{
			instanceMap = new Dictionary<Key, Value>();
		}

		public bool TeyGetObject(Key key, out Value result)
		{
			result = default(Value);
			Value value;
			if (!instanceMap.TryGetValue(key, out value))
			{
				value = CreateObject(key);
				instanceMap[key] = value;
			}
			result = value;
			// Returns true in every case; a miss creates rather than fails.
			return true;
		}

		#region 抽象函数
		/// <summary>
		/// 创建对象
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		protected abstract Value CreateObject(Key key);

		#endregion
	}
}
