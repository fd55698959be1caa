/*
 * Unit tests of the rule helpers: GameSettings reading past the end of its arrays, EventManager's
 * listener bookkeeping, and ObjectPool's reuse of free objects.
 */
using System.Collections.Generic;
using UnityEngine;
using WeldaVik.Utility;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GameSettingsExtrapolatesPastItsArrays()
    {
        GameSettings settings = ScriptableObject.CreateInstance<GameSettings>().SetFields("m_MaxEvents", new[] { 1, 2, 4 }, "m_MaxEventsFactor", 1.5f);

        // Levels 1 to 3 read the array. Levels 4 and 5 lie past its end and are expected to give 7
        // and 8.
        Assert.Equal(4, settings.GetMaxEvents(3));
        Assert.Equal(7, settings.GetMaxEvents(4));
        Assert.Equal(8, settings.GetMaxEvents(5));
    }

    /// <summary>
    /// xUnit creates a new RuleTests for each test, so this counter starts at 0 in every test.
    /// </summary>
    int m_Calls;

    void Count(int times) => m_Calls += times;

    [Fact]
    public void EventManagerSkipsDuplicatesAndOtherTypeArgumentsAndStopsListening()
    {
        EventManager.StartListening<int>(EventID.LevelChanged, Count);
        EventManager.StartListening<int>(EventID.LevelChanged, Count);
        // Count is registered twice but is expected to run once. A long argument reaches no int
        // listener.
        EventManager.TriggerEvent(EventID.LevelChanged, 1);
        EventManager.TriggerEvent(EventID.LevelChanged, 1L);
        Assert.Equal(1, m_Calls);

        EventManager.StopListening<int>(EventID.LevelChanged, Count);
        EventManager.TriggerEvent(EventID.LevelChanged, 1);
        Assert.Equal(1, m_Calls);
    }

    [Fact]
    public void ObjectPoolHandsOutAFreeObjectBeforeMakingANewOne()
    {
        int made = 0;
        // The pool hands out the empty list again until something is added to it.
        var pool = new ObjectPool<List<int>>(list => list.Count == 0, () => { made++; return new List<int>(); });
        List<int> first = pool.Get();
        Assert.Same(first, pool.Get());

        first.Add(1);
        Assert.NotSame(first, pool.Get());
        // Two lists are made: the first Get builds one, the second reuses it, and the third builds
        // another.
        Assert.Equal(2, made);
    }
}
