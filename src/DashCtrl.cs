/*
 * Switches the planet title display to the planet whose play object is passed in. The object's
 * name maps to an index from 0 to 6. If that index is already shown, nothing happens. Otherwise
 * the previous planet's circle is hidden, along with its fox for indices 1 to 3. The old title
 * copy is destroyed, and a fresh copy of obj is placed under the title parent. MainCanvasCtrl is
 * then pointed at the copy, at its first child and at the planet's transform.
 */
using UnityEngine;

public class DashCtrl : MonoBehaviour
{
    public void EnablePlanetTitle(GameObject obj) {
        int planetIdx = 0;
        // Names not listed leave planetIdx at 0 and are treated as the main planet.
        switch(obj.name) {
            case "MainPlay":
                planetIdx = 0; break;
            case "SnakePlay":
                planetIdx = 1;  break;
            case "OceanPlay":
                planetIdx = 2;  break;
            case "MazePlay":
                planetIdx = 3;  break;
            case "DummyPlay":
                planetIdx = 4;  break;
            case "OceanPlayGray":
                planetIdx = 5;  break;
            case "MazePlayGray":
                planetIdx = 6;  break;
        }

        if(GlobalInfo.enableTitlePlanet == planetIdx)
        {
            return;
        }
        
        switch (GlobalInfo.enableTitlePlanet)
        {
            case 0:
                GlobalInfo.mainCtrl.mainPlanetCircle.SetActive(false);
                break;
            case 1:
                GlobalInfo.mainCtrl.snakePlanetCircle.SetActive(false);
                GlobalInfo.mainCtrl.snakePlanetFox.SetActive(false);
                break;
            case 2:
                GlobalInfo.mainCtrl.oceanPlanetCircle.SetActive(false);
                GlobalInfo.mainCtrl.oceanPlanetFox.SetActive(false);
                break;
            case 3:
                GlobalInfo.mainCtrl.mazePlanetCircle.SetActive(false);
                GlobalInfo.mainCtrl.mazePlanetFox.SetActive(false);
                break;
            case 4:
                GlobalInfo.mainCtrl.dummyPlanetCircle.SetActive(false);
                break;
            case 5:
                GlobalInfo.mainCtrl.oceanPlanetGrayCircle.SetActive(false);
                break;
            case 6:
                GlobalInfo.mainCtrl.mazePlanetGrayCircle.SetActive(false);
                break;
        }

        GameObject canvasObj = GlobalInfo.mainCtrl.canvasControllerObj;
        MainCanvasCtrl canvasCtrl = canvasObj.GetComponent<MainCanvasCtrl>();
        if(canvasCtrl.planetPlay != null) {
            Destroy(canvasCtrl.planetPlay.gameObject);
        }
        GameObject titleObj = GlobalInfo.mainCtrl.planetTitleObj;
        // The copy is created at world x = 1000 with no rotation.
        GameObject createObj = GameObject.Instantiate(obj, new Vector3(1000, 0, 0), Quaternion.Euler(0, 0, 0), titleObj.transform);
        canvasCtrl.planetPlay = createObj.transform;
        canvasCtrl.planetTitle = createObj.transform.GetChild(0);
        // Index 0 has its own transform. Other indices read mainCtrl.planets at the same index, so
        // that array needs an entry at each index up to 6.
        if(planetIdx == 0) {
            canvasCtrl.planetTransform = GlobalInfo.mainCtrl.mainPlanetTransform;
        }
        else {
            GameObject planet = GlobalInfo.mainCtrl.planets[planetIdx];
            canvasCtrl.planetTransform = planet.transform;
        }
        // Recorded only after the new copy is set up, so the early return above compares against
        // the planet now shown.
        GlobalInfo.enableTitlePlanet = planetIdx;
        

        // Only indices 1 to 3 refresh the planet level on the canvas.
        switch (planetIdx) {
            case 0:
                break;
            case 1:
            case 2:
            case 3:
                canvasCtrl.SetPlanetLv();
                break;
            case 4:
            case 5:
            case 6:
                break;
        }
    }
}
