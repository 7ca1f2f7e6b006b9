using DG.Tweening;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using UnityEngine;

/// <summary>
/// All lifecycle hooks are empty, so attaching this component changes nothing.
/// </summary>
public class TestScripts : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Awake()
    {

    }
}
