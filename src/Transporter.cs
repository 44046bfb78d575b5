/*
 * Transporter makes an endless conveyor from tiles. It copies the target count − 1 times in a row
 * along direction, drives every tile at −speed × direction, and when the leading tile has moved
 * more than one tile width it jumps to the last slot and moves to the end of the array.
 * Transporter2 scrolls its material's texture and drags touching objects along x.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


public class Transporter : MonoBehaviour
{
    public GameObject target;
    public int count = 3;
    public Vector3 direction = new Vector3(1, 0, 0);
    public float speed = 0.3f;

    private Renderer tRender;
    private float sizeX;
    private Vector3 pos0;

    private GameObject[] objs;
    private Vector3 last_pos0;
    // Start is called before the first frame update
    void Start()
    {
        tRender = target.GetComponent<Renderer>();
        // Tile spacing uses the world-space width along x, even when direction is not the x axis.
        sizeX = tRender.bounds.size.x;

        objs = new GameObject[count];
        objs[0] = target;
        pos0 = target.transform.position;
        last_pos0 = pos0;
        Debug.Log("初始位置" + pos0);
        for (int i = 1; i < count; i++)
        {
            Vector3 pos = pos0 + sizeX * i * direction;
            Debug.Log(i + "位置：" + pos);
            objs[i] = Instantiate(target, pos, target.transform.rotation, transform);
            // Slot for a recycled tile. With count 1 it stays at pos0.
            last_pos0 = pos;
        }
        Debug.Log("完成");
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 velocity = direction * -speed;
        foreach (GameObject g in objs)
        {
            // Set every frame, so each tile needs a Rigidbody.
            g.GetComponent<Rigidbody>().velocity = velocity;
        }



        // With 3 tiles, a width of 2 and pos0 at 0, the tiles start at 0, 2 and 4. Once tile 0
        // passes −2 it jumps to 4, and the array becomes the tiles near 0, 2 and 4 again.
        if ((objs[0].transform.position - pos0).sqrMagnitude > sizeX * sizeX)
        {

            objs[0].transform.position = last_pos0;
            GameObject temp = objs[0];
            for (int i = 0; i < count - 1; i++)
            {
                objs[i] = objs[i + 1];
            }
            objs[count - 1] = temp;

        }

    }


}



public class Transporter2 : MonoBehaviour
{
    private float scrollX = -0.2f;   // 滚动速度

    private float y;//纹理偏移
    private Renderer render_;

    // Start is called before the first frame update
    void Start()
    {
        render_ = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The offset keeps growing in the negative direction, and texture wrapping makes it
        // repeat.
        y += Time.deltaTime * scrollX;
        render_.material.mainTextureOffset = new Vector2(y, 0);
    }

    private void OnCollisionStay(Collision collision)
    {
        // Moves each touching object in world x at 0.9 of the texture scroll rate.
        collision.gameObject.transform.Translate(new Vector3(Time.deltaTime * scrollX * 0.9f, 0, 0), Space.World);
    }

    void OnCollisionEnter(Collision collision)
    {
     


    }

}
