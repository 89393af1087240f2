/*
 * When the object named Main Camera enters this trigger, it casts a 15-unit ray along rayDir,
 * starting from a point offset by rayDir, against the Colliders layer only. If nothing is hit,
 * WorldMapHandler adds a sector in direction dir next to the parent Sector.
 */
using UnityEngine;
public class Detector : MonoBehaviour
{
    public enum Directions
    {
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4
    }
    public Directions dir;
    public Vector2 rayDir;
    private Ray ray;
    private RaycastHit2D hit;
    void OnTriggerEnter2D(Collider2D camera)
    {

        if (camera.name == "Main Camera")
        {
            hit = Physics2D.Raycast(new Vector2(transform.position.x + rayDir.x, transform.position.y + rayDir.y), rayDir, 15, LayerMask.GetMask("Colliders"));
            if(hit.collider != null){
                return;
                }
            WorldMapHandler.Instance.NewSector(GetComponentInParent<Sector>(), dir);
        }
     
    }
}
