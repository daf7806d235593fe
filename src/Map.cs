/*
 * Scene references for one map: spawn points, finish, trees and lamps.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public Transform[] spawners;
    public Transform finish;
    public TreeControll[] _trees;
    public LampControll[] _lamps;
}
