using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Game
{
  [Fact]
  public void AddWaterAnswersWhetherItTookTheWater()
  {
    Run("click PlayGame");
    Bucket bucket = Obj("bucket").GetComponent<Bucket>();
    Assert.False(Pot.AddWater(bucket));
    bucket.Fill();
    Assert.True(Pot.AddWater(bucket));
    bucket.Fill();
    Assert.False(Pot.AddWater(bucket));
  }

  [Fact]
  public void AnItemFarInFrontOfTheHandMovesTowardItAtTenUnitsASecond()
  {
    Run("click PlayGame", "move 0 -1", "wait 0.5", "move 0 0");
    Fetch("feather");
    Assert.Equal(0.5f, Vector3.Distance(new Vector3(-4.5f, 1.65f, 1), Obj("feather").transform.position), 3);
  }
}
