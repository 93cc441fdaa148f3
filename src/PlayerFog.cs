/*
 * Scales the fog: it shrinks toward limitScale while intro is set, grows while Jump is held up to
 * a scale of 70, and releasing space sets intro again so it shrinks back.
 */
using UnityEngine;

public class PlayerFog : MonoBehaviour
{
    public float downScale;
    public float upScale;
    public float limitScale;
    private bool intro;


    // Start is called before the first frame update
    void Start()
    {
        intro = true;
    }

    // Update is called once per frame
    void Update()
    {

            if (this.transform.localScale.x <= limitScale)
            {
                intro = false;
            }

            // Only x is tested, and a step can overshoot: with limitScale 10 and downScale 1, a
            // scale of 10.5 drops to 9.5 before the next frame stops it.
            if (this.transform.localScale.x >= limitScale && intro == true)
            {
                this.transform.localScale -= new Vector3(downScale, downScale, 0);
            }

        

        if (Input.GetButton("Jump") && this.transform.localScale.x <= 70)
        {
            this.transform.localScale += new Vector3(upScale, upScale, 0);
        }

        if(Input.GetKeyUp("space"))
        {
            intro = true;
        }
    }
}
