/*
 * On Awake, spawns the saloon scene prefab from Resources and a new object holding a
 * SaloonLoadProcedureManager. The static accessor returns the scene's controller, or null while no
 * manager instance is set.
 */
using UnityEngine;

public class SaloonSceneManager : MonoBehaviour
{
    private SaloonScene saloonScene;
    private static SaloonSceneManager instance;

    void Awake() 
    {
        instance = this;

        GameObject saloon = Instantiate(Resources.Load("Saloon/SaloonScene")) as GameObject;
        saloonScene = saloon.GetComponent<SaloonScene>();

        GameObject pGo = new GameObject("Procedure Manager");
        pGo.AddComponent<SaloonLoadProcedureManager>();
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static SaloonScene GetSaloonSceneController()
    {
        if(instance == null)
            return null;

        return instance.saloonScene;
    }
}
