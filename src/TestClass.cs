/*
 * Test script that logs fields set on a base and a derived class instance. It then logs
 * Helper.SerializeList on a two-item list and prints what Helper.DeserializeList puts into the
 * cleared list from a pipe-joined string.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestClass : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        ClassA a = new ClassA();
        a.a = 5;
        // b is typed as ClassA, so reaching field b needs the as-cast.
        ClassA b = new ClassB();
        (b as ClassB).b = 10;        

        Debug.Log(a.a);
        Debug.Log((b as ClassB).b);

        Debug.Log("Serialize");

        List<string> list;
        list = new List<string>() { "ha", "pk" };

        Debug.Log(Helper.SerializeList(list));

        Debug.Log("Deserialize");

        string test = "ha|ss";
        list.Clear();

        Helper.DeserializeList(test, list);
        foreach(var elem in list)
        {
            Debug.Log(elem);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}    
}

public class ClassA
{
    public int a;
}

public class ClassB : ClassA
{
    public int b;
}
