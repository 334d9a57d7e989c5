// Job 3: the garage edits one saved tank, saves each step, and the menu comes back showing it.
using Xunit;

public class GarageTests
{
    [Fact]
    public void EditTank2HullAndColourThroughTheGarage()
    {
        using var p = new Play();
        PlayerStats.addToInventory(new ShopClass() { id = "h1", type = "Hull", model = "B" });
        TankSetup.UpdateInventory();

        p.Do("DownArrow", "Space", "DownArrow", "Space");   // Garage, Edit Tank 2
        Assert.True(p.Shows("Hull") && p.Shows("Colour") && p.Shows("Random"));
        p.Do("RightArrow");                                 // hull A -> B
        Assert.True(p.Shows("B"));
        p.Do("DownArrow", "DownArrow", "DownArrow", "DownArrow", "RightArrow", "RightArrow");
        Assert.True(p.Shows("2"));

        var tanks = SaveLoad.LoadTankList();
        Assert.Equal(("B", 2), (tanks[1].hull, tanks[1].colHull));
        Assert.Equal(("A", 0), (tanks[0].hull, tanks[0].colHull));

        p.Do("Escape");
        Assert.True(p.Shows("Garage") && p.Shows("2/4"));
        Assert.Equal("B", SaveLoad.LoadTankList()[1].hull);
    }
}
