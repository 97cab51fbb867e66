using UnityEngine;

/// <summary>
/// Only holds inspector-set fields; no behaviour runs at startup.
/// </summary>
public class CostumeMaker : MonoBehaviour {

    public CarouselCharacterCostume costume;
    public bool ENABLE;
	// Use this for initialization
	void Start () {
	}
}
