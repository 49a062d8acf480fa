/*
 * Runs a cauldron that is filled with water from a bucket, takes ingredient items, matches them
 * against a recipe list and lets a flask take the brewed potion. AddWater starts a brew only from
 * the empty state. AddIngredient then records each identifier and re-runs CheckForCrafting.
 * RemovePotion spawns whatever currentResult holds and lowers or resets the fill level.
 * currentLevel, currentIngredients and currentResult are the shared state, where level 0 means
 * empty and makes Update stop the bubbling effects, and the liquid colour is shown by swapping the
 * first material on every level object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cauldron : MonoBehaviour
{
    /// <summary>
    /// Fill-level visuals. All are hidden at Start, and afterwards AddWater or RemovePotion shows
    /// at most one of them.
    /// </summary>
    [SerializeField] private GameObject[] levels;
    [SerializeField] private Transform potionSpawn;
    /// <summary>
    /// 0 means empty, and AddIngredient refuses items while it is 0.
    /// </summary>
    [SerializeField] private int currentLevel;

    [SerializeField] private List<Recipe> recipes;
    [SerializeField] private List<string> currentIngredients;
    /// <summary>
    /// Prefab spawned by RemovePotion. It stays null until a crafting check sets a recipe item or
    /// the unknown potion.
    /// </summary>
    [SerializeField] private GameObject currentResult;

    [SerializeField] private Material unknownPotionMaterial;
    [SerializeField] private Material waterMaterial;
    [SerializeField] private GameObject unknownPotionItem;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioSource boilingSource;
    [SerializeField] private AudioClip clipAddWater;
    [SerializeField] private AudioClip clipRemovePotion;
    
    [SerializeField] private ParticleSystem particleSystemBubbles;
    [SerializeField] private ParticleSystem particleSystemReady;

    void Start()
    {
        foreach (GameObject level in levels)
        {
            level.SetActive(false);
        }
        particleSystemBubbles.Stop();
        particleSystemReady.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame so that changes to the global sound volume reach the boiling loop
        // at once.
        boilingSource.volume = 0.345f * AudioManager.instance.volumeSound;
        if (particleSystemBubbles.isPlaying || particleSystemReady.isPlaying)
        {
            // Stops the effects whenever the cauldron is empty, however they were started.
            if (currentLevel == 0)
            {
                particleSystemBubbles.Stop();
                particleSystemReady.Stop();
            }
        }
    }

    //AddWater
    public bool AddWater(Bucket bucket)
    {
        if (!bucket.filled)
        {
            return false;
        }
        else
        {
            // Water is accepted only when the cauldron is empty and holds no leftover ingredients.
            // Otherwise the full bucket is left untouched and false is returned.
            if (currentLevel < 1 && currentIngredients.Count == 0)
            {
                foreach (GameObject level in levels)
                {
                    level.SetActive(false);
                    // Every level is recoloured to water so that the colour of a previous potion
                    // does not linger.
                    MeshRenderer rend = level.GetComponent<MeshRenderer>();
                    Material[] mats = rend.materials;
                    mats[0] = waterMaterial;
                    rend.materials = mats;
                }
                levels[1].SetActive(true);
                currentLevel++;
                bucket.Empty();

                audioSource.PlayOneShot(clipAddWater, AudioManager.instance.volumeSound);
                particleSystemBubbles.Play();
                return true;
            }
            return false;
        }
    }
    public bool AddIngredient(Item item)
    {
        if (currentLevel > 0 && item.isIngredient)
        {
            Debug.Log("Adding " + item.identifier + " to the Cauldron");
            currentIngredients.Add(item.identifier);
            CheckForCrafting();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void RemovePotion(Item flask)
    {
        if (currentResult != null)
        {
            GameObject newPotion = Instantiate(currentResult, potionSpawn.position, Quaternion.identity);
            // The new potion records which flask was used to collect it.
            newPotion.GetComponent<Potion>().SetFlaskType(flask.identifier);
            // The held item is cleared before the flask is destroyed and then pointed at the new
            // potion, so the player ends up holding the potion.
            PlayerController.instance.holdingItem = null;
            Destroy(flask.gameObject);
            PlayerController.instance.holdingItem = newPotion.GetComponent<Item>();
            PlayerController.instance.holdingItem.Hold();

            audioSource.PlayOneShot(clipRemovePotion, AudioManager.instance.volumeSound);

            // Removing at level 1 empties the cauldron and forgets the ingredients and the result.
            // Higher levels keep both, so more potions with the same result can be taken.
            if (currentLevel == 1)
            {
                foreach (GameObject level in levels)
                {
                    level.SetActive(false);
                }
                currentLevel = 0;
                currentResult = null;
                currentIngredients.Clear();

                particleSystemBubbles.Stop();
                particleSystemReady.Stop();
            }
            else
            {
                currentLevel--;
                foreach (GameObject level in levels)
                {
                    level.SetActive(false);
                }
                // For example, level 3 drops to 2 and levels[1] is shown.
                levels[currentLevel - 1].SetActive(true);
            }
        }
    }

    public void CheckForCrafting()
    {
        // Recipes are tried in list order and the first match wins. Each failing recipe before it
        // marks the result unknown, and a later match overwrites that, so with no match at all the
        // result stays unknown.
        foreach (Recipe recipe in recipes)
        {
            bool found = true;
            foreach (RecipeReagent reagent in recipe.reagents)
            {
                // Every reagent is checked, so all missing ones get logged. Ingredients that the
                // recipe does not name do not block a match.
                if (!IngredientsContain(reagent.item, reagent.amount))
                {
                    Debug.Log("Failed to create " + recipe.recipeName + ": Missing " + reagent.item);
                    found = false;
                }
            }
            if (found)
            {
                MakeResult(recipe);
                return;
            }
            else
            {
                MakeUnknown();
            }
        }
        Debug.Log("The Cauldron ended up creating a unknown potion");
    }

    bool IngredientsContain(string _item, int _amount)
    {
        int count = 0;
        if (currentIngredients.Contains(_item))
        {
            foreach(string ingredient in currentIngredients)
            {
                if (ingredient == _item)
                {
                    count++;
                }
            }
            // Counts must match exactly: a reagent needing 2 fails when the cauldron holds 1 or 3
            // of that identifier.
            if (_amount == count)
            {
                return true;
            }
        }
        return false;
    }

    void MakeResult(Recipe _recipe)
    {
        foreach (GameObject level in levels)
        {
            MeshRenderer rend = level.GetComponent<MeshRenderer>();
            // Renderer.materials hands back an array, so slot 0 is changed there and the array is
            // assigned back.
            Material[] mats = rend.materials;
            mats[0] = _recipe.material;
            rend.materials = mats;
            currentResult = _recipe.item;
        }
        particleSystemBubbles.Stop();
        // Switches from the plain bubbles to the ready effect.
        particleSystemReady.Play();
    }

    /// <summary>
    /// Unlike MakeResult, this leaves the particle effects as they are.
    /// </summary>
    void MakeUnknown()
    {
        foreach (GameObject level in levels)
        {
            MeshRenderer rend = level.GetComponent<MeshRenderer>();
            Material[] mats = rend.materials;
            mats[0] = unknownPotionMaterial;
            rend.materials = mats;
            currentResult = unknownPotionItem;
        }
    }
}
