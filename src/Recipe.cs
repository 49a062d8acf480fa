using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A brew the Cauldron knows: the reagents it needs by exact count, the colour it gives and the potion it makes.
/// </summary>
[System.Serializable]
public class Recipe
{
  public string recipeName;
  public List<RecipeReagent> reagents = new List<RecipeReagent>();
  public Material material;
  public GameObject item;
}

[System.Serializable]
public class RecipeReagent
{
  /// <summary>
  /// An ingredient's identifier and how many of it the recipe needs.
  /// </summary>
  public string item;
  public int amount;
}
