/*
 * Works like the plain camera controller and also swaps the scene skybox between two
 * Inspector-assigned materials. Start caches every object by name and hides all cameras but the
 * first. Public methods change the active camera, the flags, the skybox or the Earth position.
 * Update turns the hito and obit flags into renderer visibility every frame. The koudou flag and
 * the skybox are always set together, so the flag tells which material is showing.
 */
using UnityEngine;

public class CameraControll1 : MonoBehaviour
{
    GameObject mainCamera;
    GameObject mainCamera1;
    GameObject subCamera1;
    GameObject subCamera2;
    public bool hito;
    GameObject hito1a;
    GameObject hito2a;

    GameObject earth;
    public bool obit;
    GameObject obit1;
    [SerializeField] Material koudou_onMaterial;
    [SerializeField] Material koudou_offMaterial;
    public bool koudou;
    // Start is called before the first frame update
    void Start()
    {
        // Find runs while the objects are still active, since GameObject.Find skips inactive ones;
        // only after that are three cameras turned off. Main Camera keeps its state and becomes
        // the starting view.
        mainCamera = GameObject.Find("Main Camera");
        mainCamera1 = GameObject.Find("Main Camera1");
        subCamera1 = GameObject.Find("Camera_S");
        subCamera2 = GameObject.Find("Camera_E");
        mainCamera1.SetActive(false);
        subCamera1.SetActive(false);
        subCamera2.SetActive(false);
        hito1a = GameObject.Find("Hito");
        hito2a = GameObject.Find("Hito1");
        earth = GameObject.Find("Earth");
        obit1 = GameObject.Find("Obit");
        // Matches the skybox to koudou's default of false, so the first Koudou call switches to
        // the on material.
        RenderSettings.skybox = koudou_offMaterial;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Endo();
        }
        // One toggle per press; GetKey would flip hito on every frame the key is held.
        if (Input.GetKeyDown(KeyCode.H))
        {
            Hito();
        }
        // The renderers follow the bools each frame, so a bool set anywhere takes effect here.
        hito1a.GetComponent<Renderer>().enabled = hito;
        hito2a.GetComponent<Renderer>().enabled = hito;
        obit1.GetComponent<Renderer>().enabled = obit;
    }
    public void Zentai()
    {
        mainCamera.SetActive(true);
        mainCamera1.SetActive(false);
        subCamera1.SetActive(false);
        subCamera2.SetActive(false);
    }
    public void Zentai1()
    {
        mainCamera.SetActive(false);
        mainCamera1.SetActive(true);
        subCamera1.SetActive(false);
        subCamera2.SetActive(false);
    }
    public void S_E()
    {
        mainCamera.SetActive(false);
        mainCamera1.SetActive(false);
        subCamera1.SetActive(true);
        subCamera2.SetActive(false);
    }
    public void E_S()
    {
        mainCamera.SetActive(false);
        mainCamera1.SetActive(false);
        subCamera1.SetActive(false);
        subCamera2.SetActive(true);
    }
    public void Hito()
    {
        if (hito)
        {
            hito = false;
        }
        else
        {
            hito = true;
        }
    }
    public void Obit()
    {
        if (obit)
        {
            obit = false;
        }
        else
        {
            obit= true;
        }
    }
    /// <summary>
    /// The material and the flag change in the same branch, so they cannot drift apart.
    /// </summary>
    public void Koudou()
    {
        if (koudou)
        {
            RenderSettings.skybox = koudou_offMaterial;
            koudou = false;
        }
        else
        {
            RenderSettings.skybox = koudou_onMaterial;
            koudou = true;
        }
    }
    /// <summary>
    /// Restores the first camera, hides the three renderers on the next frame, and puts back the
    /// off skybox so it agrees with koudou = false.
    /// </summary>
    public void Reset()
    {
        Zentai();
        hito = false;
        obit = false;
        koudou = false;
        RenderSettings.skybox = koudou_offMaterial;
    }
    public void Endo()
    {
        Application.Quit();
    }
    public void Tuki1()
    {
        // The Tuki points are 30 degrees apart on a radius-3 circle at y = 0. As atan2(z, x),
        // Tuki1 is 180° and each higher number adds 30°, ending at 150° for Tuki12.
        earth.transform.position = new Vector3(-3.0f, 0.0f, 0.0f);
    }
    public void Tuki12()
    {
        earth.transform.position = new Vector3(-2.598f, 0.0f, 1.5f);
    }
    public void Tuki11()
    {
        earth.transform.position = new Vector3(-1.5f, 0.0f, 2.598f);
    }
    public void Tuki10()
    {
        earth.transform.position = new Vector3(0, 0.0f, 3.0f);
    }
    public void Tuki9()
    {
        earth.transform.position = new Vector3(1.5f, 0.0f, 2.598f);
    }
    public void Tuki8()
    {
        earth.transform.position = new Vector3(2.598f, 0.0f, 1.5f);
    }
    public void Tuki7()
    {
        earth.transform.position = new Vector3(3.0f, 0.0f, 0.0f);
    }
    public void Tuki6()
    {
        earth.transform.position = new Vector3(2.598f, 0.0f, -1.5f);
    }
    public void Tuki5()
    {
        earth.transform.position = new Vector3(1.5f, 0.0f, -2.598f);
    }
    public void Tuki4()
    {
        earth.transform.position = new Vector3(0.0f, 0.0f, -3.0f);
    }
    public void Tuki3()
    {
        earth.transform.position = new Vector3(-1.5f, 0.0f, -2.598f);
    }
    public void Tuki2()
    {
        earth.transform.position = new Vector3(-2.598f, 0.0f, -1.5f);
    }
}
