/*
 * Builds random names and dash-separated seed strings for the sandbox setup, and handles fading a
 * panel in before loading the main scene asynchronously. Names are made by joining randomly picked
 * syllables from comma-separated lists and capitalizing the first character. nameGenerator checks
 * its result against sector_names, while nameGenerator2 switches on a type string and draws
 * station types from LIST_station_types. The seed generators return integers whose count and
 * ranges encode a station layout. loadSavedGameSlot hands the pilot name to the title object,
 * fades in the loading panel through FadeIn and DoFade, which share the alpha_fade field, and then
 * starts asyncLoadSceneMain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class MAIN_new_sandbox : MonoBehaviour
{

    /// <summary>
    /// Returns two capitalized words of one to three syllables each, separated by a space; if that
    /// exact pair already appears in sector_names, a number from 100 to 998 is appended. The method
    /// only reads sector_names and does not add its result to it.
    /// </summary>
    public string nameGenerator()
    {

        // random prefix words list
        string[] prefix_words = "an,ah,ax,as,at,ae,ar,ai,ak,al,am,ao,ba,be,bo,bu,bi,bac,bar,beck,bir,bid,bru,bel,bem,bin,bor,baz,cor,ca,ce,co,cu,coo,cae,ci,de,do,da,do,die,due,ea,ei,ero,eno,emi,fa,fo,fu,fe,fi,foe,fae,fon,fei,fie,fou,go,ga,gen,got,gor,gae,gee,hom,hin,has,hore,hea,ino,ile,ils,imes,jo,jan,jag,joh,jid,jel,kol,kin,kom,kee,kile,kadd,lom,la,low,lel,las,les,lei,lea,mo,ma,me,mi,mel,mad,mos,mes,no,na,ne,ni,nuh,op,oa,oi,ou,pi,pa,poe,pad,pea,pae,pei,qo,qa,qe,qu,qi,ro,ra,res,ri,rib,ron,ris,se,sa,so,si,sed,sad,sih,sip,ser,sev,siv,saw,sed,to,ta,ti,tu,tel,tim,tad,taf,taj,uo,ue,ve,vo,vi,vel,vak,ves,vis,ved,vaj,we,wo,wa,wen,whe,wha,whi,whea,who,xo,xi,xa,xe,xen,xad,xon,xul,yo,yi,ya,yan,yel,yer,yit,you,zo,za,ze,zae,zeta,zan,zeno,zils,ada,fer,far,dale,dorn,mole,mast,bast,fast,past,rast,rest,wit,gi,dem,ort,all,vil".Split(',');
        string fs = "";
        // Unity's integer Random.Range excludes its upper bound, so this gives 1, 2 or 3
        // syllables.
        int lm1 = Random.Range(1, 4);


        //this first block checks for the first letter of your prefixes from above and capitalizes the first one only
        for (int p = 0; p < lm1; p++)
        {
            int l1 = Random.Range(0, prefix_words.Length - 1);
            fs += prefix_words[l1];
        }
        // Strings are immutable, so the text is copied to a char array to change its first
        // character; at least one syllable was appended above, so index 0 exists.
        char[] array = fs.ToCharArray();
        // Uppercase first letter.
        array[0] = System.Char.ToUpper(array[0]);
        fs = new string(array);

        // system designation, quick and dirty.
        int lm2 = Random.Range(1, 4);
        string fs1 = "";
        for (int p = 0; p < lm2; p++)
        {
            int l1 = Random.Range(0, prefix_words.Length - 1);
            fs1 += prefix_words[l1];
        }

        array = fs1.ToCharArray();
        // Uppercase first letter.
        array[0] = System.Char.ToUpper(array[0]);
        fs1 = new string(array);

        // Example: syllables "bar" and "zeno" for the first word and "ti" for the second give
        // "Barzeno Ti".
        string returner2 = fs + " " + fs1;


        bool has_duplicate_sec_name = false;
        // Exact, case-sensitive comparison against each stored sector name; the loop stops at the
        // first match.
        foreach (string el in sector_names)
        {
            if (el == returner2)
            {
                has_duplicate_sec_name = true;
                break;
            }
        }

        //if unique
        if (!has_duplicate_sec_name)
        {
            return returner2;
        }
        else
        {
            //if duplicate
            return returner2 + " " + Random.Range(100, 999);
        }
    }

    /// <summary>
    /// Runs the move into the main scene. When a MAIN_title object is set, its MAIN_title component
    /// receives SANDBOX_pilot_name and the new_campaign_load flag before the scene changes. The
    /// loading panel then fades in while the load coroutine starts.
    /// </summary>
    public void loadSavedGameSlot()
    {
        if (MAIN_title != null)
        {
            MAIN_title.GetComponent<MAIN_title>().PILOT_LOAD_NAME = SANDBOX_pilot_name;
            MAIN_title.GetComponent<MAIN_title>().new_campaign_load = true;
        }
        FadeIn(panel_loading);
        StartCoroutine(asyncLoadSceneMain());
    }

    public IEnumerator asyncLoadSceneMain()
    {
        // The one-second delay lets the loading panel fade, which rises three alpha units per
        // second and so finishes in about a third of a second, complete before loading begins.
        yield return new WaitForSeconds(1.0f);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("main");
        while (!asyncLoad.isDone)
        {
            
            // The bar follows the async operation's progress once per frame until isDone becomes
            // true.
            scene_load_pbar.fillAmount = asyncLoad.progress;
            yield return null;
        }
    }

    //*****************************************
    // this is a generic "NEW NAME GENERATOR" that 
    // can be piped different types of strings and it 
    // will produce those names
    //*****************************************
    public string nameGenerator2(string nametype)
    {
        string prefix_wordsTemp = "an,ah,aj,as,ast,ate,ar,ars,ak,al,am,ao,ba,be,bo,bun,bue,bac,bar,beck,bira,bid,bru,bel,bem,bin,bor,baz,cor,ca,cee,co,cou,coo,cae,cie,dee,do,da,dae,doe,des,die,due,ea,ei,ero,eno,emi,fa,fo,fu,fe,fi,foe,fae,fon,fei,fie,fou,go,ga,gen,got,gore,gale,gee,hom,hin,has,hore,hea,ino,ile,ils,imes,jo,jan,jag,joh,jid,jel,kol,kin,kom,kee,kile,kadd,lom,la,low,lel,las,les,lei,lea,mo,ma,me,mi,mel,mad,mos,mes,no,na,ne,ni,nuh,op,oa,oi,ou,pi,pa,poe,pad,pea,pae,pei,qo,qa,qe,qu,qi,ro,ra,res,ri,rib,ron,ris,se,sa,so,si,sed,sad,sih,sip,ser,sev,siv,saw,sed,to,ta,ti,tu,tel,tim,tad,taf,taj,uo,ue,ve,vo,vi,vel,vak,ves,vis,ved,vaj,we,wo,wa,wen,whe,wha,whi,whea,who,xo,xi,xa,xe,xen,xad,xon,xul,yo,yi,ya,yan,yel,yer,yit,you,zo,za,ze,zae,zeta,zan,zeno,zils,ada,fer,far,dale,dorn,mole,mast,bast,fast,past,rast,rest,wit,gilla,demi,nostra,nortis,nalia,nine,jalis,janco,locki,lindo,bino,reno,weli,port,fall,vila";

        // "Major" appears twice in this list, so that title is drawn twice as often as any
        // single-entry title.
        string person_prof = "Privateer,Rookie,Leader,Sir,Mr.,Enforcer,Father,Bishop,Ensign,Private,Captain,Lieutenant,Major,Colonel,General,Officer,Commander,Foreman,Liason,Senator,Overseer,Czar,Scribe,Accountant,Watchman,Professor,Doctor,Govenor,Major,Chairman,Laborer,Miner,Engineer,Fabricator,Entertainer";

        string[] prefix_words = prefix_wordsTemp.Split(',');
        string[] person_profs = person_prof.Split(',');

        // Stays empty and is returned as "" when nametype matches none of the four branches.
        string returner = "";


        if (nametype == "station_name")
        {
            // One to three syllables, as in nameGenerator, but with no duplicate check against
            // sector_names.
            int lm = Random.Range(1, 4);

            //this first block checks for the first letter of your prefixes from above and capitalizes the first one only
            for (int p = 0; p < lm; p++)
            {
                int l1 = Random.Range(0, prefix_words.Length - 1);
                returner += prefix_words[l1];
            }
            char[] array = returner.ToCharArray();
            // Uppercase first letter.
            array[0] = System.Char.ToUpper(array[0]);
            returner = new string(array);
        }

        if (nametype == "station_type")
        {
            // Throws if LIST_station_types is empty; with one entry the range (0, 1) returns 0.
            // Every entry, including the last, can be picked.
            int l1 = Random.Range(0, LIST_station_types.Count);
            returner += LIST_station_types[l1];
        }

        if (nametype == "npc_name")
        {
            // Because the upper bound is exclusive, l1 is always 2 and l2 is 2 or 3, so the first
            // name has two syllables and the surname two or three.
            int l1 = Random.Range(2, 3);
            int l2 = Random.Range(2, 4);

            string returner2 = "";
            char[] array = new char[1];

            for (int p = 0; p < l1; p++)
            {
                int l3 = Random.Range(0, prefix_words.Length - 1);
                returner += prefix_words[l3];
            }
            array = returner.ToCharArray();
            array[0] = System.Char.ToUpper(array[0]);
            returner = new string(array);

            for (int p = 0; p < l2; p++)
            {
                int l3 = Random.Range(0, prefix_words.Length - 1);
                returner2 += prefix_words[l3];
            }

            array = returner2.ToCharArray();
            array[0] = System.Char.ToUpper(array[0]);
            returner2 = new string(array);

            returner = returner + " " + returner2;

            // The exclusive maximum equals the array length, so every profession index can be
            // picked. Example: "Captain" with "jo"+"be" and "ris"+"mes" gives "Captain Jobe
            // Rismes".
            int l4 = Random.Range(0, person_profs.Length);
            returner = person_profs[l4] + " " + returner;

        }

        // no titles to the named people
        if (nametype == "npc_name_nt")
        {
            int l1 = Random.Range(2, 3);
            int l2 = Random.Range(2, 4);

            string returner2 = "";
            char[] array = new char[1];

            for (int p = 0; p < l1; p++)
            {
                int l3 = Random.Range(0, prefix_words.Length - 1);
                returner += prefix_words[l3];
            }
            array = returner.ToCharArray();
            array[0] = System.Char.ToUpper(array[0]);
            returner = new string(array);

            for (int p = 0; p < l2; p++)
            {
                int l3 = Random.Range(0, prefix_words.Length - 1);
                returner2 += prefix_words[l3];
            }

            array = returner2.ToCharArray();
            array[0] = System.Char.ToUpper(array[0]);
            returner2 = new string(array);

            // Same construction as npc_name but with no profession prefix, e.g. "Jobe Rismes".
            returner = returner + " " + returner2;


        }

        return returner;
    }

    // SEEDS FOR OBJECTS BELOW
    public string exteriorStationSeedGenerator()
    {
        //number of rings, then seeds for each rings' values based on rules, then global rings
        //seed "3-8-0-5-2-1-1-3-2-9-2-1-2-3-2-4-90"
        //4-1-0-5-3-6-3-1-3-3-8-6-0-9-1-0-90    //weird station
        //4-1-0-5-3-6-3-1-3-3-8-6-0-9-1-90      //shorter weird station
        string returner = "";
        // Two to four rings. Each ring adds five values: s from 0 to 9, t from 0 to 1, u from 1 to
        // 7, v from 0 to 9, and t drawn again from 0 to 3 after its first value has been written.
        int rings = Random.Range(2, 5);
        returner += rings.ToString();
        for (int r = 0; r < rings; r++)
        {
            int s = Random.Range(0, 10);
            int t = Random.Range(0, 2);
            returner = returner + "-" + s.ToString() + "-" + t.ToString();
            int u = Random.Range(1, 8);
            int v = Random.Range(0, 10);
            t = Random.Range(0, 4);
            returner = returner + "-" + u.ToString() + "-" + v.ToString() + "-" + t.ToString();
        }

        //add in a lobby size seed data
        int w = Random.Range(0, 10);

        //add in a bridge configuration and orientation in the exterior
        int r1 = Random.Range(0, 2) * 90;

        // The lobby value w (0 to 9) and the bridge rotation (0 or 90) close the seed, giving 1 +
        // 5 × rings + 2 fields. For example, two rings give 13 fields, such as
        // "2-4-1-6-0-3-7-0-2-9-1-5-90".
        returner = returner + "-" + w.ToString() + "-" + r1.ToString();

        return returner;
    }

    public string interiorStationSeedGenerator()
    {
        // Four fields: l1 from 3 to 5, l2 from 0 to 9, l3 a multiple of 15 from 0 to 45, and l4
        // from 0 to 9, e.g. "4-7-30-2".
        int l1 = Random.Range(3, 6);
        int l2 = Random.Range(0, 10);

        int l3 = Random.Range(0, 4) * 15;
        int l4 = Random.Range(0, 10);

        return l1.ToString() + "-" + l2.ToString() + "-" + l3.ToString() + "-" + l4.ToString();
    }

    //**********************
    // FADING AND MENU HANDLING
    //**********************
    public void FadeIn(GameObject panelname)
    {
        // The panel is activated first so that it is shown while its alpha rises. alpha_fade is a
        // single field shared by all fades, so a new FadeIn resets the counter of any fade still
        // running.
        panelname.SetActive(true);
        alpha_fade = 0;
        StartCoroutine(DoFade(panelname));
    }

    //*****************************
    // slowly fades the panel in
    //*****************************
    private IEnumerator DoFade(GameObject panelname)
    {
        CanvasGroup canvasGroup = panelname.GetComponent<CanvasGroup>();
        while (alpha_fade < 1f)
        {
            // At three units per second the loop ends after about 0.33 s; the clamp keeps the last
            // frame's overshoot past 1 out of the visible alpha.
            alpha_fade += Time.deltaTime * 3.0f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }
        // The panel accepts input only after it has become fully opaque.
        canvasGroup.interactable = true;
        yield return null;
    }


    //createable guys
    public List<string> LIST_male_heads = new List<string>();
    public List<string> LIST_female_heads = new List<string>();
    public List<string> LIST_accessory_heads = new List<string>();
    public List<string> LIST_factions_data = new List<string>();
    public List<string> LIST_professions_data = new List<string>();
    public List<string> LIST_structures_data = new List<string>();
    public List<string> LIST_entertainment_data = new List<string>();
    /// <summary>
    /// Station type names that nameGenerator2 picks from when asked for "station_type".
    /// </summary>
    public List<string> LIST_station_types = new List<string>();



    // main advanced settings arrays
    public string[] ARRAY_ai = { "Dumb AF", "Simple", "Default", "Improved", "Intelligent", "Genius" };
    /// <summary>
    /// Each array lists display labels in order; ARRAY_bool maps index 0 to "False" and index 1 to
    /// "True".
    /// </summary>
    public string[] ARRAY_death = { "None", "Lose 10%", "Lose 50%", "Lose Ship", "Lose All", "Perma Death" };
    public string[] ARRAY_frequency = { "Never", "Rare", "Average", "Often", "Frequent", "Very Frequent" };
    public string[] ARRAY_bool = { "False", "True" };
    public string[] ARRAY_galaxy_sector_layout = { "Default", "Linear", "Branches", "Spiral", "Cluster", "Random" };
    public string[] ARRAY_galaxy_sector_environment = { "Safe", "Gentle", "Moderate", "Severe", "Dangerous", "Hostile" };
    public string[] ARRAY_gates = { "Random", "Linear" };
    private string[] ARRAY_game_mode = new string[3];
    private string[] ARRAY_game_desc = new string[3];




    //generator lists
    public List<string> sector_names = new List<string>();
}
