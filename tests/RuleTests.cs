using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GameSettingsExtrapolatesPastItsArrays()
    {
        GameSettings settings = ScriptableObject.CreateInstance<GameSettings>().SetFields("m_MaxEvents", new[] { 1, 2, 4 }, "m_MaxEventsFactor", 1.5f);

        Assert.Equal(4, settings.GetMaxEvents(3));
        Assert.Equal(7, settings.GetMaxEvents(4));
        Assert.Equal(8, settings.GetMaxEvents(5));
    }
}
