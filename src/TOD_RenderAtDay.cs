/*
 * Shows the renderer only while TOD_Sky reports day, checking at start and again every frame, with
 * no fade.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class TOD_RenderAtDay : MonoBehaviour
{
    Renderer rendererComponent;

    protected void Start()
    {
        rendererComponent = GetComponent<Renderer>();
        rendererComponent.enabled = TOD_Sky.Instance.IsDay;
    }

    protected void Update()
    {
        rendererComponent.enabled = TOD_Sky.Instance.IsDay;
    }
}
