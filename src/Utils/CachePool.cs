/*
 * A bounded key-value cache that evicts in insertion order. A dictionary serves lookups, and a
 * linked list records keys from oldest to newest. A counter tracks how many entries exist. Add
 * either overwrites an existing key in place, leaving its position unchanged, or appends a new
 * key, first dropping the oldest one when the pool is full. Reads never change the order.
 */
using System.Collections.Generic;

namespace VideoClient.Utils
{
    /// <summary>
    /// 缓存池，FIFO
    /// </summary>
    /// <typeparam name="Key"></typeparam>
    /// <typeparam name="Value"></typeparam>
    public class CachePool<Key, Value>
    {
        /// <summary>
        /// key链表
        /// </summary>
        private LinkedList<Key> keyList;
        /// <summary>
        /// 对象池
        /// </summary>
        private Dictionary<Key, Value> objectMap;
        public CachePool(int capacity)
        {
            this.capacity = capacity;
            this.keyList = new LinkedList<Key>();
            this.objectMap = new Dictionary<Key, Value>(this.capacity);
        }
        private int capacity;
        private int objectCnt = 0;

        /// <summary>
        /// 写入数据到缓存池中
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(Key key, Value value)
        {
            // An existing key keeps its original age when updated, so it is still evicted when its
            // turn comes, however recently it was rewritten.
            if (this.objectMap.ContainsKey(key))
            {
                this.objectMap[key] = value;
                return;
            }
            else
            {
                // With capacity 2, adding A and then B fills the pool. Adding C removes A and
                // leaves B, C, and objectCnt stays at 2.
                if (this.objectCnt == this.capacity)
                {
                    //当前对象池满了
                    //移除最远处的元素
                    Key firstKey = this.keyList.First.Value;
                    this.objectMap.Remove(firstKey);
                    this.keyList.RemoveFirst();
                }
                else
                {
                    this.objectCnt++;
                }
                this.objectMap[key] = value;
                this.keyList.AddLast(key);
            }
        }

        /// <summary>
        /// 从池子中读取数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool TryGetValue(Key key, out Value result)
        {
           
            return this.objectMap.TryGetValue(key, out result);
        }

        public void Clear()
        {
            this.keyList.Clear();
            this.objectMap.Clear();
            // Resetting the count keeps it in step with the emptied list and dictionary, so later
            // Adds fill up to capacity again before evicting.
            this.objectCnt = 0;
        }
    }
}
