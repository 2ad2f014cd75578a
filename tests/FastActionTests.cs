// TMPro.FastAction: the ordered callback list without duplicates.
using System.Collections.Generic;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FastActionTests
{
	[Fact]
	public void CallsInOrderOnceEachWithArgumentsAndDetaches()
	{
		List<string> log = new List<string>();
		FastAction<int> action = new FastAction<int>();
		System.Action<int> a = i => log.Add("a" + i), b = i => log.Add("b" + i);
		action.Add(a);
		action.Add(b);
		// Adding a callback that is already in the list does not add a second copy.
		action.Add(a);
		action.Call(1);
		action.Remove(a);
		// A second Remove of a callback no longer in the list is expected to change nothing.
		action.Remove(a);
		action.Call(2);
		Assert.Equal(new[] { "a1", "b1", "b2" }, log);
	}

	[Fact]
	public void ACallbackThatRemovesItselfEndsThePass()
	{
		List<string> log = new List<string>();
		FastAction action = new FastAction();
		System.Action first = null;
		// The first Call runs only "first"; its self-removal ends that pass, so "second" runs only
		// on the next Call.
		first = () => { log.Add("first"); action.Remove(first); };
		action.Add(first);
		action.Add(() => log.Add("second"));
		action.Call();
		action.Call();
		Assert.Equal(new[] { "first", "second" }, log);
	}
}
