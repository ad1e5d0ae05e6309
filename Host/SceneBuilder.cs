using System;
using System.Reflection;
using UnityEngine;
using Selravex.Vendetta;

/// <summary>
/// Does the scene loader's part: builds a GameObject with a component the way a scene holds it,
/// with the engine-typed inspector fields (labels, images, buttons, panels) wired to fresh children.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Fields are filled and setup runs while the object is inactive, so Awake and OnEnable see a
    /// wired component, as they do when Unity loads a scene.
    /// </summary>
    public static T Make<T>(string name, Transform parent = null, Action<T> setup = null, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        T component = go.AddComponent<T>();
        Fill(component);
        if (setup != null)
        {
            setup(component);
        }
        go.SetActive(active);
        return component;
    }

    public static void Fill(Component component)
    {
        for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type fieldType = field.FieldType;
                bool inspector = field.IsPublic || field.GetCustomAttribute<SerializeField>() != null;
                if (!inspector || fieldType.Assembly != typeof(GameObject).Assembly || fieldType.IsAbstract
                    || !(typeof(Component).IsAssignableFrom(fieldType) || fieldType == typeof(GameObject)) || (UnityEngine.Object)field.GetValue(component) != null)
                {
                    continue;
                }
                GameObject child = new GameObject(field.Name);
                child.transform.SetParent(component.transform, false);
                field.SetValue(component, fieldType == typeof(GameObject) ? (object)child : Part(child, fieldType));
            }
        }
    }

    private static Component Part(GameObject child, Type type)
    {
        return type == typeof(Transform) ? child.transform : child.AddComponent(type);
    }

    /// <summary>
    /// PopupMng with its four popups, found by name as PopupMng.Instance expects.
    /// </summary>
    public static PopupMng MakePopups()
    {
        return Make<PopupMng>("PopupMng", null, mng =>
        {
            mng.popups.Add(Popup<InfoPopup>(mng, PopupMng.PopupType.InfoPopup));
            mng.popups.Add(Popup<ErrorPopup>(mng, PopupMng.PopupType.ErrorPopup));
            mng.popups.Add(Popup<TextFieldPopup>(mng, PopupMng.PopupType.TextFieldPopup));
            mng.popups.Add(Popup<AskPopup>(mng, PopupMng.PopupType.AskPopup));
        });
    }

    private static T Popup<T>(PopupMng mng, PopupMng.PopupType type) where T : AbstractPopup
    {
        return Make<T>(typeof(T).Name, mng.transform, popup => popup.type = type, false);
    }

    /// <summary>
    /// The first scene: game root, popups, sound, camera effects, Facebook and the login screen.
    /// </summary>
    public static LoginScreen MakeFirstScene()
    {
        Make<UrbanGame>("UrbanGame");
        MakePopups();
        Make<SoundManager>("SoundManager");
        Make<CameraEffectMng>("CameraEffectMng");
        Make<FBMng>("FBMng");
        return Make<LoginScreen>("LoginScreen", null, screen =>
        {
            screen.loginPopup = Make<LoginPopup>("LoginPopup", screen.transform, null, false);
            screen.signupPopup = Make<LoginPopup>("SignupPopup", screen.transform, null, false);
        });
    }
}
