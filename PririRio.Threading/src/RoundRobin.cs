/*
 * Keeps one rotating index per key, for picking among maxIndex slots in turn. The dictionary's
 * Increment creates a key's counter on first use, and each counter advances under its own lock.
 */
using System.Collections.Generic;

namespace PririRio.Threading
{
	internal class RoundRobinIndexDictionaryValue
	{
		int _currentIndex;
		private readonly int _maxIndex;
		private readonly object _indexLockObject = new object();

		public RoundRobinIndexDictionaryValue( int maxIndex )
		{
			_maxIndex = maxIndex;
		}

		public int MaxIndex
		{
			get
			{
				return _maxIndex;
			}
		}

		internal int Increment()
		{
			lock( _indexLockObject )
			{
				_currentIndex++;
				// Wraps to zero at maxIndex, so the first call returns 1. With maxIndex 3, calls
				// return 1, 2, 0, 1. A maxIndex of zero throws DivideByZeroException.
				_currentIndex %= _maxIndex;
				return _currentIndex;
			}
		}
	}

	public class RoundRobinIndexDictionary<TKey>
	{
		private readonly Dictionary<TKey, RoundRobinIndexDictionaryValue> _indexDictionary;

		public RoundRobinIndexDictionary( int capacity )
		{
			_indexDictionary = new Dictionary<TKey, RoundRobinIndexDictionaryValue>( capacity );
		}

		public void Add( TKey key, int maxIndex )
		{
			_indexDictionary.Add( key, new RoundRobinIndexDictionaryValue( maxIndex ) );
		}

		public int Increment( TKey key, int maxIndex )
		{
			// maxIndex only counts when the key is new; later calls keep the value given first.
			if( false == _indexDictionary.ContainsKey( key ) )
			{
				Add( key, maxIndex );
			}
			return _indexDictionary[ key ].Increment();
		}
	}
}
