/*
 * Makes a sea look endless by moving two sea holders, 1000 units apart, inside a shared container.
 * InitSea resets their positions, refills both with a prefab picked by graphics quality and shows
 * the container. UpdateWithCamera, called as the camera moves, moves the holder whose parity
 * matches the camera's current 1000-unit slot.
 */
using UnityEngine;

public class BGManager : MonoBehaviour
{
    public static BGManager get;

    public GameObject SeaContent;

    public GameObject SeaA;
    public GameObject SeaB;

    public GameObject PrefSea_Low;
    public GameObject PrefSea_Medium;
    public GameObject PrefSea_High;

    //temp v3
    Vector3 _v3;

    void Awake()
    {
        get = this;
    }

    void Update()
    {
    }

    public void OpenSea()
    {
        SeaContent.SetActive(true);
    }

    public void CloseSea()
    {
        SeaContent.SetActive(false);
    }

    public void InitSea(bool isCover = false)
    {
        _v3 = new Vector3(0, -25f, 40f);
        SeaA.transform.localPosition = _v3;

        _v3.x = 1000;
        SeaB.transform.localPosition = _v3;

        SeaContent.SetActive(false);

        //clear seaA/B
        for (int i = 0; i < SeaA.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and every child is reached.
            Destroy(SeaA.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < SeaB.transform.childCount; i++)
        {
            Destroy(SeaB.transform.GetChild(i).gameObject);
        }

        // A quality value other than 1, 2 or 3 leaves both holders empty.
        switch (GameDataManager.gameParam.GraphicQuality)
        {
            case 1:
                Instantiate(PrefSea_Low, SeaA.transform);
                Instantiate(PrefSea_Low, SeaB.transform);
                break;
            case 2:
                Instantiate(PrefSea_Medium, SeaA.transform);
                Instantiate(PrefSea_Medium, SeaB.transform);
                break;
            case 3:
                Instantiate(PrefSea_High, SeaA.transform);
                Instantiate(PrefSea_High, SeaB.transform);
                break;
        }

        SeaB.SetActive(!isCover);

        SeaContent.SetActive(true);
    }

    public void UpdateWithCamera()
    {
        //1 loop sea each 1000 units
        int index = Mathf.FloorToInt((Camera.main.transform.localPosition.x + 750) / 1000.0f);
        // For camera x 1300, (1300+750)/1000 = 2.05 gives index 2, so SeaA moves to x 2000 with
        // the y and z that InitSea left in _v3.
        _v3.x = 1000 * index;

        if (index%2 == 0)
        {
            SeaA.transform.localPosition = _v3;
        }

        if (index%2 == 1)
        {
            SeaB.transform.localPosition = _v3;
        }
    }
}
