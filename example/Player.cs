using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// A player's input on the running scene: swipes, taps and keys fed frame by frame, and scene
    /// buttons pressed as Unity's button events would.
    /// </summary>
    public static class Player
    {
        static readonly Vector3 Centre = new Vector3(540, 960, 0);

        /// <summary>
        /// Mouse down at the centre, a 100-pixel drag toward direction, release.
        /// </summary>
        public static void Swipe(Vector2Int direction)
        {
            Vector3 end = Centre + new Vector3(direction.x, direction.y, 0) * 100;
            Input.SetMouse(Centre, true);
            EngineHost.Step();
            Input.SetMouse(Vector3.Lerp(Centre, end, 0.5f), true);
            EngineHost.Step();
            Input.SetMouse(end, true);
            EngineHost.Step();
            Input.SetMouse(end, false);
            EngineHost.Step();
        }

        public static void Tap()
        {
            Input.SetMouse(Centre, true);
            EngineHost.Step();
            Input.SetMouse(Centre, false);
            EngineHost.Step();
        }

        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            EngineHost.Step();
        }

        /// <summary>
        /// "Component.Method": finds the scene object of that type, active or not, and calls the
        /// method, public or not (static ones too), with the arguments given: for a component
        /// parameter the scene object of the type so named, else the text converted to the
        /// parameter's type, so Press("Toggle.set_isOn", "false") flips the toggle. Parameters left out
        /// take their defaults.
        /// </summary>
        public static object Press(string target, params string[] texts)
        {
            int dot = target.LastIndexOf('.');
            Type type = ComponentType(target.Substring(0, dot));
            string name = target.Substring(dot + 1);
            int given = texts.Length;
            MethodInfo method = null;
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= given && m.GetParameters().Skip(given).All(p => p.IsOptional));
            }
            if (method == null)
            {
                throw new ArgumentException(type.Name + " has no method " + name + " taking " + given + " argument(s)");
            }
            object instance = null;
            if (!method.IsStatic)
            {
                instance = Find(type);
                if (instance == null)
                {
                    throw new ArgumentException("no " + type.Name + " in the scene");
                }
            }
            object[] arguments = method.GetParameters().Select((p, i) => i < given ? Argument(texts[i], p.ParameterType) : p.DefaultValue).ToArray();
            try
            {
                return method.Invoke(instance, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        /// <summary>
        /// Runs frames until the game waits for the player: at least a second, then until the ball
        /// has stood still and LevelController has had nothing pending for a second (so a bridge
        /// has finished opening), at most 8 seconds in all.
        /// </summary>
        public static void RunUntilIdle()
        {
            EngineHost.RunSeconds(1f);
            Vector3 last = Vector3.zero;
            float busy = Time.time;
            EngineHost.RunUntil(() =>
            {
                PlayerController ball = Object.FindObjectOfType<PlayerController>();
                LevelController controller = Object.FindObjectOfType<LevelController>();
                bool moving = ball && (ball.transform.position != last || GameScene.Get<Vector2Int>(ball, "m_Direction") != Vector2Int.zero);
                bool pending = controller && (controller.IsInvoking("StopGame") || controller.IsInvoking("LoadNext"));
                if (ball)
                {
                    last = ball.transform.position;
                }
                if (moving || pending)
                {
                    busy = Time.time;
                }
                return Time.time - busy >= 1f;
            }, 7f);
        }

        /// <summary>
        /// The scene object of the type text names, for a component; else text converted to type.
        /// </summary>
        internal static object Argument(string text, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Find(ComponentType(text));
            }
            return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static Type ComponentType(string name)
        {
            Type type = new[] { typeof(LevelController).Assembly, typeof(Component).Assembly }
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
            if (type == null)
            {
                throw new ArgumentException("no component type " + name);
            }
            return type;
        }

        static Object Find(Type type)
        {
            MethodInfo find = typeof(Object).GetMethod(nameof(Object.FindObjectsOfType), new[] { typeof(bool) }).MakeGenericMethod(type);
            Object[] found = (Object[])find.Invoke(null, new object[] { true });
            return found.Length > 0 ? found[0] : null;
        }
    }
}
