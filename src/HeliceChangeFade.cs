/*
 * Crossfades a solid propeller mesh with spin meshes according to the turbine's rotation, and
 * sways the spin meshes around the aircraft's roll. Start takes material instances, moves the spin
 * meshes under this object's parent and starts a fade update every 0.1 s. LateUpdate sets their
 * roll each frame.
 */
using UnityEngine;

public class HeliceChangeFade : MonoBehaviour {

    public MeshRenderer renderHelice;
    public MeshRenderer[] renderSpin;
    private TurbineManager turbineManager;

    private Material matHelice;
    private Material[] matSpin;
    private Transform planeControlTransform;

    private Vector3 desloc;

    private float rotZPlus = 0f;
    private float rotSpeed = 0.05f;
    private bool rotSubindo = true;

    private void Start()
    {
        turbineManager = gameObject.GetComponent<TurbineManager>();
        planeControlTransform = transform.root.GetComponent<TGPlaneControl>().transform;
        matHelice = renderHelice.material;
        matSpin = new Material[renderSpin.Length];

        for (int j = 0; j < renderSpin.Length; j++)
        {
            matSpin[j] = renderSpin[j].material;
            renderSpin[j].transform.parent = gameObject.transform.parent;
        }

        InvokeRepeating("changeFade",0.1f,0.1f);
    }

    private void changeFade()
    {
        Color colorHelice = matHelice.color;
        Color colorSpin = matSpin[0].color;

        float trigger = 0.5f;
        // Below 0.5 nothing fades. Above it, at 0.8 for example, prop is 0.6, so the solid mesh
        // gets alpha 0.46 and the spin meshes 0.54, reaching 0.1 and 0.9 at 1.
        float limiar = turbineManager.axisRotating.z >= trigger ? 1 : 0;
        float prop = (turbineManager.axisRotating.z - trigger) / (1 - trigger);

        colorHelice.a = 1f - limiar * prop * .9f;
        colorSpin.a = limiar * prop * .9f;

        matHelice.color = colorHelice;

        for (int j = 0; j < renderSpin.Length; j++)
        {
            matSpin[j].color = colorSpin;
        }
    }

    private void LateUpdate()
{
        for (int j = 0; j < renderSpin.Length; j++)
        {
            desloc = renderSpin[j].transform.localEulerAngles;
            desloc.z = planeControlTransform.eulerAngles.z + rotZPlus;
            renderSpin[j].transform.localEulerAngles = desloc;
        }

        // The offset moves 0.05 per frame and reverses past 30 or -30, about 1200 frames per
        // swing.
        rotZPlus = rotSubindo ? rotZPlus + rotSpeed : rotZPlus - rotSpeed;
        rotSubindo = rotSubindo ? (rotZPlus > 30) ? false : rotSubindo :
            (rotZPlus < -30) ? true : rotSubindo;
    }
}
