/*
 * Holds one collision: the object hit, the side touched, and the collision type returned by that
 * object's Hit.
 */
using System;

namespace WindowsZoneLite
{
    public class CollisionInfo
    {
        public GameObject ObjectHit;
        public Side CollisionSide;
        public CollisionType CollisionType;
        public CollisionInfo(GameObject Hit, Side Side, CollisionType Type)
        {
            ObjectHit = Hit;
            CollisionSide = Side;
            CollisionType = Type;
        }
    }
}
