/*
 * Starts the KFacade and counts child KMonoControllers. After one frame it pushes the "Loading"
 * menu with test data, and three seconds later sends "vc2", which KVC answers by popping.
 */
using RennoTo.Util;
using KMono;
using KMono.Feature;
using System.Collections;
using UnityEngine;

public class KMonoTest : MonoBehaviour
{
	private KFacade fd;

    private void Start()
    {
		  KFacade.InitMono();
        fd = KFacade.GetInstance();
        var monos = GetComponentsInChildren<KMonoController>();
		KDebug.Log("Mono Count:{0}", monos == null ? -1 : monos.Length);
	    StartCoroutine(Test());
    }

    private IEnumerator Test()
    {
        yield return 1;

        var mc = new MenuAction("Loading" , "TESTDATA");
        fd.SendNotice(KConstants.Notice.PUSH_MENU, mc);
        yield return new WaitForSeconds(3);
          KDebug.Log("remove ...");
        fd.SendNotice("vc2");
    }
}
