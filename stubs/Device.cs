// Stand-ins for the device bridge (AndroidJavaObject, AndroidJavaClass: each call is logged and
// answered with the type's default), the Anima2D sprite meshes and the ArabicSupport library
// (no shaping tables: it only puts each line into right-to-left display order).
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Log<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Log<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Log<T>(fieldName, new object[0]);

        T Log<T>(string member, object[] args)
        {
            Debug.Log("Device call " + className + "." + member + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace Anima2D
{
    public class SpriteMesh : Object
    {
        public Sprite sprite;
    }

    public class SpriteMeshInstance : Component
    {
        public Color color = Color.white;
        public SpriteMesh spriteMesh;
    }
}

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str) =>
            string.Join("\n", str.Split('\n').Select(line => new string(line.Reverse().ToArray())));
    }
}
