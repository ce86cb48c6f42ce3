/*
 * Turns off physics collisions between colliders that are both on EnemyLayer.
 */
using UnityEngine;

public class EnemyCol : MonoBehaviour
{
    void Start()
    {
       int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
        Physics2D.IgnoreLayerCollision(enemyLayer, enemyLayer, true);
    }

    void Update()
    {
        
    }
}
