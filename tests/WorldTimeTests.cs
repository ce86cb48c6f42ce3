using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WorldTimeTests
{
    [Fact]
    public void CountsDaysWithANightInEach()
    {
        Engine.Reset();
        WorldTime world = new GameObject("WorldTime").AddComponent<WorldTime>();
        world.dayDuration = 1f;
        world.nightDuration = 0.5f;
        int changedTo = 0;
        world.DayChanged += (sender, day) => changedTo = day;

        Engine.Step(0.02f);
        Assert.Equal(1, world.GetCurrentDay());
        Assert.False(world.IsNightTime());

        for (int i = 0; i < 55; i++)
        {
            Engine.Step(0.02f);
        }
        Assert.True(world.IsNightTime());
        Assert.Equal(0, changedTo);

        for (int i = 0; i < 25; i++)
        {
            Engine.Step(0.02f);
        }
        Assert.Equal(2, world.GetCurrentDay());
        Assert.Equal(2, changedTo);
        Assert.False(world.IsNightTime());
    }
}
