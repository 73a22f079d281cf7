// An example of the JSON bindings for Unity values: registers them and prints a few values as JSON.
using System;
using MIVEFEN.LitJson;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        UnityTypeBindings.Register();
        Console.WriteLine(JsonMapper.ToJson(new Vector3(1, 2.5f, -3)));
        Console.WriteLine(JsonMapper.ToJson(Quaternion.Euler(0, 90, 0)));
        Console.WriteLine(JsonMapper.ToJson(new Color(1, 0.5f, 0, 1)));
        Console.WriteLine(JsonMapper.ToJson(new Rect(10, 20, 300, 40)));
        Console.WriteLine(JsonMapper.ToJson(new Bounds(Vector3.zero, new Vector3(2, 2, 2))));
    }
}
