/*
 * Moves the object around _center on _axis and spins it about its own Y axis every physics step.
 * Both motions scale with a shared factor that the arrow keys change, and R toggles whether they
 * run.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    //回転の中心とする座標
    [SerializeField] private Vector3 _center = Vector3.zero;
    //回転の軸とする向き
    [SerializeField] private Vector3 _axis = Vector3.up;
    //円運動の公転周期
    [SerializeField] private float _period = -10f;
    // Y軸を中心に回すスピード
    [SerializeField]
    private float rotateSpeed = 10f;
    [SerializeField] private bool rotation = true;
    private float SpeedUD = 0.5f;
    void Start()
    {
        
            
    }

    void FixedUpdate()
    {
        if(Input.GetKey(KeyCode.UpArrow))
        {
            // Holding a key changes the factor by 0.02 per physics step, kept within 0..3; 0 stops
            // both motions.
            SpeedUD += 0.02f;
            if(SpeedUD >3.0f)
            {
                SpeedUD = 3.0f;
            }
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            SpeedUD -= 0.02f;
            if (SpeedUD <0.0f)
            {
                SpeedUD = 0.0f;
            }
        }
        if (rotation)
        {
            // At factor 0.5 and period -10, this is -18 degrees per second, a full orbit every 20
            // seconds; the minus sign reverses the direction.
            transform.RotateAround(_center, _axis, 360f * SpeedUD / _period * Time.deltaTime);
            Vector3 angle = new Vector3(0, -rotateSpeed * SpeedUD, 0);  //新しい角度

            // This is not scaled by time: 10 × 0.5 gives 5 degrees on each physics step.
            transform.Rotate(angle);
        }  
    }   

    void Update()
    {
        // Read in Update because GetKeyDown is tracked per frame.
        if (Input.GetKeyDown(KeyCode.R))
        {
            Kaiten();
        }
    }

    public void Kaiten()
    {
        if (rotation)
        {
            rotation = false;
        }
        else
        {
            rotation = true;
        }
    }
    public void Reset()
    {
        rotation = true;
    }
}
