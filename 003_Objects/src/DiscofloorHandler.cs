/*
 * Recolours a random set of active floor tiles with colours from the palette, once on enable and
 * then each time the accumulated frame time reaches timeBetweenColorChange.
 */
using System;
using System.Linq;
using Random = UnityEngine.Random;
using UnityEngine;

public class DiscofloorHandler : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] floorPieces;
    [SerializeField] private Color[] colors;
    [SerializeField] private float timeBetweenColorChange;
    [SerializeField] private int minNumOfTiles;
    [SerializeField] private int maxNumOfTiles;
    private float timer = 0f;
    
    private void OnEnable()
    {
        SwitchTiles();
    }

    void Update()
    {
        timer += Time.deltaTime;
        
        if (timer >= timeBetweenColorChange)
        {
            timer = 0f;
            SwitchTiles();
        }
    }
    
    private void SwitchTiles()
    {
        // Only tiles whose GameObject is active can be recoloured.
        SpriteRenderer[] availableColorChangers = floorPieces.Where(x => x.gameObject.activeSelf).ToArray();

        // The integer Random.Range excludes its upper bound and is drawn again on every pass, and
        // the same tile can be picked more than once.
        for (int i = 0; i < Random.Range(minNumOfTiles, maxNumOfTiles); i++)
            availableColorChangers[Random.Range(0, availableColorChangers.Length)].color = colors[Random.Range(0, colors.Length)];
    }
}
