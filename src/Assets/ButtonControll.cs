using UnityEngine;

public class ButtonControll : MonoBehaviour
{
    GameObject[] button = new GameObject[21];
    bool botan = true;
    // Start is called before the first frame update
    void Start()
    {
        for(int i =0; i<21; i++)
        {
            // GameObject.Find only returns active objects, so Button0 to Button20 must be active
            // when Start runs.
            button[i] = GameObject.Find("Button" + i);
        }
    }
    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i<21; i++)
        {
            // Applied every frame, so botan alone decides visibility.
            button[i].SetActive(botan);
        }
    }
    public void Botan()
    {
        if (botan)
        {
            botan = false;
        }
        else
        {
            botan = true;
        }
    }

}
