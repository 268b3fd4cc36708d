/*
 * Component that only holds a public array of ZoneManager references.
 */
using UnityEngine;

public class ZoneProfiles : MonoBehaviour
{
	public ZoneManager[] zoneManagers;
}
