/*
 * Serializable wrapper around a list of Download objects, built empty or from a given list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Batch
{
    public List<Download> downloads;

    public Batch()
    {
    }
    public Batch(List<Download> d)
    {
    }
}
