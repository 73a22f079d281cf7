/*
 * Registers the Unity type bindings, then checks the JSON each value gives. Floats keep a decimal
 * point, Color32 channels stay integers, Bounds nests two vectors, and a Type becomes its full
 * name.
 */
using MIVEFEN.LitJson;
using UnityEngine;
using Xunit;

public class JsonTests
{
    [Fact]
    public void UnityValuesBecomeTheObjectsTheBindingsDescribe()
    {
        UnityTypeBindings.Register();

        Assert.Equal("{\"x\":1.0,\"y\":2.5,\"z\":-3.0}", JsonMapper.ToJson(new Vector3(1, 2.5f, -3)));
        Assert.Equal("{\"r\":10,\"g\":20,\"b\":30,\"a\":255}", JsonMapper.ToJson(new Color32(10, 20, 30, 255)));
        Assert.Equal("{\"center\":{\"x\":0.0,\"y\":1.0,\"z\":0.0},\"size\":{\"x\":2.0,\"y\":2.0,\"z\":4.0}}",
            JsonMapper.ToJson(new Bounds(new Vector3(0, 1, 0), new Vector3(2, 2, 4))));
        Assert.Equal("\"UnityEngine.Vector3\"", JsonMapper.ToJson(typeof(Vector3)));
    }
}
