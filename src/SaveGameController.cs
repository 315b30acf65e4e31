/*
 * Sends each saved field of GameManager as its own web upload, one tag per request, in a fixed
 * order, and drives each upload's coroutine to its end before starting the next.
 */
using System.Collections;
using UnityEngine;

// Uploads every value that LoginSocial.LoadSequence restores, under the same tags, to the user's save file.
public static class SaveGameController
{
    /// <summary>
    /// Arrays go up whole, under one tag each; a failed upload is logged, with no retry, and the
    /// rest still run.
    /// </summary>
    public static void SaveAllGame()
    {
        Upload("rate", GameManager.rate);
        Upload("Tutorial", GameManager.Tutorial);
        Upload("key_stage", GameManager.key_stage);
        Upload("levelPlayer", GameManager.levelPlayer);
        Upload("totalCoin", GameManager.totalCoin);
        Upload("totalGem", GameManager.totalGem);
        Upload("totalHP", GameManager.totalHP);
        Upload("totalPoint", GameManager.totalPoint);
        Upload("idGun", GameManager.idGun);
        Upload("idWp", GameManager.idWp);
        Upload("idSkin", GameManager.idSkin);
        Upload("idPet", GameManager.idPet);
        Upload("idZodiac", GameManager.idZodiac);
        Upload("Exp", GameManager.Exp);
        Upload("ExpSpecial", GameManager.ExpSpecial);
        Upload("saveDay", GameManager.saveDay);
        Upload("saveYear", GameManager.saveYear);
        Upload("isShowAds", GameManager.isShowAds);
        Upload("countEnemy", GameManager.countEnemy);
        Upload("userName", GameManager.userName);
        Upload("levelWeapon", GameManager.levelWeapon);
        Upload("levelGun", GameManager.levelGun);
        Upload("levelSkin", GameManager.levelSkin);
        Upload("levelPet", GameManager.levelPet);
        Upload("progressMission", GameManager.progressMission);
        Upload("receive", GameManager.receive);
        Upload("progressMissionDaily", GameManager.progressMissionDaily);
        Upload("levelTalentWp", GameManager.levelTalentWp);
        Upload("levelTalentGun", GameManager.levelTalentGun);
        Upload("levelTalentDef", GameManager.levelTalentDef);
        Upload("levelZodiac", GameManager.levelZodiac);
        Upload("bonusStage", GameManager.bonusStage);
    }

    static void Upload(string tag, object value)
    {
        // The request address carries the save file name from LoginSocial._myFile and the tag, so
        // each value is stored under its own tag in that file.
        ES2Web web = new ES2Web("http://savegames.example/ES2.php?webfilename=" + LoginSocial._myFile
            + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD&tag=" + tag);
        // SaveAllGame is static, so the upload coroutine is driven to its end here.
        IEnumerator run = web.Upload(value);
        // Yielded values are not waited on as Unity's coroutine runner would; each MoveNext runs
        // straight on to the next step.
        while (run.MoveNext())
        {
        }
        if (web.isError)
        {
            // The tag is appended to the error text to show which value failed.
            Debug.Log(web.error + tag);
        }
    }
}
