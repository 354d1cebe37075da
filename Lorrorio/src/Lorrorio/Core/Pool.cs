namespace Lorrorio.Core {
using System;
using System.Collections.Generic;

/// <summary>
/// A fixed ring of items made up front; Get hands out the next one round, busy or not.
/// </summary>
public class Pool<T> {
	private readonly T[] _items;
	private int _next;

	public Pool(int size, Func<T> factory) {
		_items = new T[size];
		for (int i = 0; i < size; i++) {
			_items[i] = factory();
		}
	}

	public T Get() {
		if (_items.Length == 0) {
			return default(T);
		}

		T item = _items[_next];
		_next = (_next + 1) % _items.Length;
		return item;
	}

	public void ForEach(Action<T> action) {
		Array.ForEach(_items, action);
	}
}

/// <summary>
/// Items are taken and given back; Get makes a new item when none is free.
/// </summary>
public class ManagedPool<T> {
	private readonly Func<T> _factory;
	private readonly List<T> _all = new List<T>();
	private readonly Stack<T> _free = new Stack<T>();

	public ManagedPool(int initialSize, Func<T> factory) {
		_factory = factory;
		for (int i = 0; i < initialSize; i++) {
			_free.Push(Make());
		}
	}

	private T Make() {
		T item = _factory();
		_all.Add(item);
		return item;
	}

	public T Get() {
		return _free.Count > 0 ? _free.Pop() : Make();
	}

	/// <summary>
	/// Items that are not this pool's, or already free, are ignored.
	/// </summary>
	public void Free(T item) {
		if (_all.Contains(item) && !_free.Contains(item)) {
			_free.Push(item);
		}
	}

	public void ForEach(Action<T> action) {
		_all.ForEach(action);
	}
}
}
