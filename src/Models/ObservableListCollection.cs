using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanmeLia.Models;

/// <summary>
/// Base of the bindable models: raises PropertyChanged for the named property.
/// </summary>
public class Observable : INotifyPropertyChanged
{
	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged([CallerMemberName] string name = null) =>
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}

/// <summary>
/// An ObservableCollection that can be changed from worker threads: its change events are raised on
/// the thread that created it.
/// </summary>
public class ObservableListCollection<T> : ObservableCollection<T>
{
	readonly IDispatcher dispatcher = Dispatcher.GetForCurrentThread();

	public ObservableListCollection()
	{
	}

	public ObservableListCollection(IEnumerable<T> items) : base(items)
	{
	}

	public int FindIndex(Predicate<T> match) => Items is List<T> list ? list.FindIndex(match) : -1;

	public void InsertAt(int index, T item) => Insert(index, item);

	/// <summary>
	/// Moves the item at <paramref name="index"/> to the end.
	/// </summary>
	public void MoveLast(int index) => Move(index, Count - 1);

	protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
	{
		if (dispatcher?.IsDispatchRequired == true)
			dispatcher.DispatchAsync(() => base.OnCollectionChanged(e)).Wait();
		else
			base.OnCollectionChanged(e);
	}
}
