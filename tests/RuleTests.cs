using Xunit;

public class RuleTests
{
    [Fact]
    public void LaunchAngleFindsNoAngleOutOfReachAndTheSteepArcFirst()
    {
        Assert.False(EnemyManager.LaunchAngle(2f, 10f, 0f, -9.8f, out _, out _));

        Assert.True(EnemyManager.LaunchAngle(10f, 5f, 0f, -9.8f, out float steep, out float flat));
        Assert.True(System.Math.Abs(steep) > System.Math.Abs(flat));
    }
}
