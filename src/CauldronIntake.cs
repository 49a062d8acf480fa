/*
 * Catches items dropped into the cauldron's opening and passes them to Cauldron.AddIngredient.
 * Accepted items splash and are destroyed, while rejected ones are moved to the missing-item spawn
 * point, Spawn is called and an error is shown.
 */
using UnityEngine;

public class CauldronIntake : MonoBehaviour
{
    [SerializeField] private Cauldron cauldron;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clipSplash;
    [SerializeField] private MissingItemSpawn missingItemSpawn;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only objects tagged Item are handled, and anything else passing through is ignored.
        if (other.CompareTag("Item"))
        {
            if (cauldron.AddIngredient(other.GetComponent<Item>()))
            {
                audioSource.PlayOneShot(clipSplash, AudioManager.instance.volumeSound);
                Destroy(other.gameObject);
            }
            else
            {
                other.gameObject.transform.position = missingItemSpawn.transform.position;
                missingItemSpawn.Spawn();
                MenuController.instance.ShowError("The Cauldron rejected your offering!");
            }
        }
    }
}
