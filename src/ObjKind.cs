/*
 * Object categories numbered from zero, map objects first, through buildings at thirteen.
 */
using UnityEngine;

public enum ObjKind
{
    emMapObj = 0,
    emBody,
    emBox,
    emItem,
    emMoney,
    emLoopSound,
    emRandSound,
    emLight,
    emDoor,
    emTrap,
    emProp,     //道具
	emObstacle, //路点阻挡
    emPlants,   //植被
    emBuilding, //建筑
}
