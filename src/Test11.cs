using UnityEngine;

public class Test11 : MonoBehaviour
{
    void Start()
    {
        A a = new A()
        {
            data = 1
        };
        int b = 1;
        updateData1(a);
        updateData1(b);
        // Logs a:2 b:1, because the object was changed through a copied reference while b's copy
        // was discarded.
        Debug.Log("a:" + a.data + " b:" + b);
        updateData2(a);
        updateData2(b);
        // Still a:2 b:1, because reassigning only replaced the methods' own copies.
        Debug.Log("a:" + a.data + " b:" + b);
        updateData3(ref a);
        updateData3(ref b);
        // Logs a:4 b:4, because ref rebinds the caller's variables, so a now points to a new
        // object.
        Debug.Log("a:" + a.data + " b:" + b);
    }

    /// <summary>
    /// 类更新数据 在主体内部，引用类销毁，这个主体能拿到刚赋值的值
    /// </summary>
    /// <param name="value"></param>
    void updateData1(A value)
    {
        value.data = 2;
    }

    /// <summary>
    /// int 更新不行, 在主体内部，引用类销毁，这个主体超市之后虽然数据还在
    /// </summary>
    /// <param name="value"></param>
    void updateData1(int value)
    {
        value = 2;
    }

    /// <summary>
    /// 类更新数据 在主体内部，引用类销毁，这个主体还是能拿到之前的值
    /// </summary>
    /// <param name="value"></param>
    void updateData2(A value)
    {
        value = new A()
        {
            data = 3
        };
    }

    /// <summary>
    /// int 更新数据 在主体内部，引用类销毁，这个主体还是能拿到之前的值，与类更新数据类似但是是值类型不能更新
    /// </summary>
    /// <param name="value"></param>
    void updateData2(int value)
    {
        value = 3;
    }

    /// <summary>
    /// 类更新数据 因为ref是把地址给了这个方法，所以这个方法能拿到修改以后的值
    /// </summary>
    /// <param name="value"></param>
    void updateData3(ref A value)
    {
        value = new A()
        {
            data = 4
        };
    }

    /// <summary>
    /// int 更新数据 因为ref是把地址给了这个方法，所以这个方法能拿到修改以后的值，因为是值类型可以同步更新
    /// </summary>
    /// <param name="value"></param>
    void updateData3(ref int value)
    {
        value = 4;
    }

    void Update()
    {
    }

    public class A
    {
        public int data { get; set; }
    }
}
