/*
 * Serializable list of per-character run distances. The constructor leaves the list unset.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataRunDistances
{
    public List<DataDistance> runDistance;

    public DataRunDistances()
    {
    }
}
