/*
 * Exercises list extension helpers with xUnit facts; each test builds its own list, so no state
 * carries between them.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The list helpers.
/// </summary>
public class ListExtensionsTests
{
    [Fact]
    public void AddIfNotNullSkipsNullAndRemoveNullDropsIt()
    {
        List<string> list = new();
        list.AddIfNotNull(null);
        list.AddIfNotNull("a");
        Assert.Equal(new[] { "a" }, list);

        // Order is kept: the nulls at positions 0 and 2 are dropped, leaving "a" then "b".
        Assert.Equal(new[] { "a", "b" }, new List<string> { null, "a", null, "b" }.RemoveNull());
    }

    [Fact]
    public void FilterOutRemovesTheExactTypeAndKeepsSubclasses()
    {
        ArgumentException subclass = new();
        List<Exception> errors = new() { new Exception(), subclass, new Exception() };
        // Only the two plain Exception instances go; the ArgumentException stays, so the filter
        // matches exact runtime types.
        Assert.Equal(new Exception[] { subclass }, errors.FilterOut<Exception, Exception>());
    }

    [Fact]
    public void RemoveTakesEachElementOfTheOtherListOnce()
    {
        List<int> list = new() { 1, 2, 2, 3 };
        // Traced: 2 removes one of the two 2s, 3 removes 3, and the absent 4 changes nothing,
        // leaving {1, 2}.
        list.Remove(new List<int> { 2, 3, 4 });
        Assert.Equal(new[] { 1, 2 }, list);
    }

    [Fact]
    public void GetRandomPicksAnElement()
    {
        List<int> list = new() { 4, 5 };
        for (int i = 0; i < 20; i++) Assert.Contains(list.GetRandom(), list);
        // An empty list has no index to pick, so the call throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => new List<int>().GetRandom());
    }
}
