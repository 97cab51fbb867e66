/*
 * Shows the teleport entrance only after Reached_Medium is set, prepares FirstSections[1] with
 * offset 10, and opens the power-up shop when the player enters.
 */
using UnityEngine;

public class TeleportEntrancePlaceHolder : MonoBehaviour
{
    private int N_Seed = -1;
    private int Type = -1;
	// Use this for initialization
	void Start ()
    {
	    
            if(PlayerPrefs.GetInt("Reached_Medium",0) == 0)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            transform.parent.gameObject.SetActive(true);
        }
        MapManager.Instance.FirstSections[1].InitializeHeightMapAndStaticMapAndActiveMovables();
        MapManager.Instance.FirstSections[1].GlobalMapOffset = 10;
    }

    private void OnTriggerEnter(Collider other)
    {
        // -1 means not yet rolled; integer Random.Range excludes the top value, giving a seed of 0
        // to 99 and a type of 0 or 1, which are kept for later entries.
        if (N_Seed == -1)
            N_Seed = Random.Range(0, 100);
        if (Type == -1)
            Type = Random.Range(0, 2);
        if (other.CompareTag("Player"))
        {
            PanelTeleportShop.Instance.OpenPowerUpShopPanel(N_Seed,Type);
            
        }
    }
}
