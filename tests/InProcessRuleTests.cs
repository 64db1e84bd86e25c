using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using UnityEngine;
using Xunit;

/// <summary>Rules tested on the game's classes in this process.</summary>
public class InProcessRuleTests
{
    [Fact]
    public void ShipPriceGrowsWithCountAndLevelAndTheCheapestLevelKeepsTheLowerOnATie()
    {
        Hangar hangar = new GameObject("Hangar").AddComponent<Hangar>();
        try
        {
            Assert.Equal(129.9f, hangar.GetPriceShip(0, 1), 1);
            Assert.Equal(519.6f, hangar.GetPriceShip(1, 2), 1);
            Hangar.countBoughtShips[0, 0] = 3;
            Assert.Equal(1039.2f, hangar.GetPriceShip(0, 1), 1);
            Assert.Equal(2, hangar.CalculateCheapestShip(0, 10));
            Assert.Equal(1, hangar.CalculateCheapestShip(1, 10));
            Assert.Equal(1, hangar.CalculateCheapestShip(0, 0));

            typeof(Hangar).GetField("priceByLevel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hangar, 0f);
            Hangar.countBoughtShips[0, 0] = 0;
            Assert.Equal(1, hangar.CalculateCheapestShip(0, 10));
        }
        finally
        {
            Hangar.countBoughtShips = new int[2, 10];
        }
    }

    [Fact]
    public void ProgressionEventCarriesAScoreOnlyWhereOneIsGiven()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            GA_Progression.NewEvent(GAProgressionStatus.Complete, "level1", "area2", new Dictionary<string, object> { ["k"] = 3 });
            GA_Progression.NewEvent(GAProgressionStatus.Fail, "level1", 0, null);
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] lines = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("Analytics progression Complete level1 area2  k=3", lines[0].TrimEnd());
        Assert.Equal("Analytics progression Fail level1   score 0", lines[1].TrimEnd());
    }
}
