/*
 * Animated wall whose direction setting rotates it to one of four facings. In the editor,
 * OnDrawGizmos sets its rotation and layer from that direction. At runtime it loops five sprites.
 */
using System.Collections;
using UnityEngine;

public class OneWayWall : MonoBehaviour
{
    public enum Direction
    {
        MoveToUp,
        MoveToRight,
        MoveToDown,
        MoveToLeft
    }

    public Direction direction = Direction.MoveToRight;

    public Sprite anim1, anim2, anim3, anim4, anim5;

    void Start()
    {
        StartCoroutine(Animate());
    }

    private void OnDrawGizmos()
    {
        // MoveToUp turns the wall 90 degrees and is the only direction that puts it on the Ground
        // layer. Right, down and left use 0, -90 and 180 degrees on the Default layer.
        if (direction == Direction.MoveToUp)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 90);
            // NameToLayer looks the layer up by name, so a layer called Ground has to exist in the
            // project settings.
            gameObject.layer = LayerMask.NameToLayer("Ground");
        }

        else if (direction == Direction.MoveToRight)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
            gameObject.layer = LayerMask.NameToLayer("Default");
        }

        else if (direction == Direction.MoveToDown)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, -90);
            gameObject.layer = LayerMask.NameToLayer("Default");
        }

        else
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 180);
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }

    IEnumerator Animate()
    {
        // Each sprite shows for 0.17 s, so one full cycle of the five frames lasts 0.85 s.
        while (true)
        {
            GetComponent<SpriteRenderer>().sprite = anim1;
            yield return new WaitForSeconds(0.17f);
            GetComponent<SpriteRenderer>().sprite = anim2;
            yield return new WaitForSeconds(0.17f);
            GetComponent<SpriteRenderer>().sprite = anim3;
            yield return new WaitForSeconds(0.17f);
            GetComponent<SpriteRenderer>().sprite = anim4;
            yield return new WaitForSeconds(0.17f);
            GetComponent<SpriteRenderer>().sprite = anim5;
            yield return new WaitForSeconds(0.17f);
        }
    }
}
