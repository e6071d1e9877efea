/*
 * Drives the course-selection screens: buttons call the public Set methods with an int code, and
 * each updates private selection fields, marks buttons through SelectButton and toggles
 * interactable on dependent buttons. Choosing informatik, astronomy or the foreign language
 * requires dropping another subject, and SetErsatz keeps that rule by restoring the other
 * candidates whenever one is dropped. The interactable state of the astro and language replacement
 * buttons also serves as shared state, telling later steps whether geo or GRW is still free to
 * drop. ContinueScreens opens the follow-up screens, and ShowBelegplan turns the fields into a
 * Belegplan and shows the final screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OberstufenManager : MonoBehaviour
{
    /// <summary>
    /// Computed only in ShowBelegplan from is_musik and is_kunst: 0 means only musik, 1 only kunst,
    /// 2 both.
    /// </summary>
    private int musik_kunst;
    /// <summary>
    /// Both start selected, and SetGK keeps at least one of them true.
    /// </summary>
    private bool is_musik = true;
    private bool is_kunst = true;
    /// <summary>
    /// True means the subject is kept; the replacement cases set these flags to false when the
    /// subject is dropped in exchange for an elective.
    /// </summary>
    private bool is_grw = true;

    private bool is_geo = true;
    /// <summary>
    /// Stored as the button code and later cast to Belegplan.LK1 and LK2, so the codes follow enum
    /// order: lk1 0 mathe, 1 deutsch; lk2 0 physik, 1 bio, 2 geschichte, 3 englisch.
    /// </summary>
    private int lk1;

    private int lk2;
    private int profil;
    private bool is_fremdsprache;
    private bool is_info;
    private bool is_astro;
    private bool is_bio_as_gk = true;
    private bool is_physik_as_gk = true;
    private bool is_chemie = true;

    private int bisherige_fremdsprache;

    [Header("LK1")]
    public Button bt_mathe;

    public Button bt_deutsch;

    [Header("LK2")]
    public Button bt_english;

    public Button bt_physik;
    public Button bt_bio;
    public Button bt_geschichte;

    [Header("Musik/Kunst")]
    public Button bt_musik;

    public Button bt_kunst;


    [Header("FremdSprache")]
    public Button bt_fremdsprache;

    [Header("Ersatz - Info")]
    public Button bt_geo_info;

    public Button bt_grw_info;
    public Button bt_info;

    [Header("Ersatz - Astro")]
    public Button bt_geo_astro;

    public Button bt_physik_astro;
    public Button bt_bio_astro;
    public Button bt_chemie_astro;
    public Button bt_grw_astro;

    [Header("Ersatz - Sprache")]
    public Button bt_geo_sprachen;

    public Button bt_grw_sprachen;

    [Header("Profil")]
    public Button bt_nawi;

    public Button bt_gewi;
    public Button bt_kuepro;

    [Header("2. Fremdsprache")]
    public Button bt_franzoesisch2;

    public Button bt_russisch2;
    public Button bt_latein2;

    [Header("Screens")]
    public GameObject screen_ersatz_sprache;

    public GameObject screen_schaubild_ende;
    public GameObject screen_profil;

    public void SetLK1(int i)
    {
        lk1 = i;

        // Works as a radio pair: the chosen button gets its mark and the other loses it. A code
        // other than 0 or 1 is stored but marks nothing.
        switch (i)
        {
            case 0:
                SelectButton(bt_mathe, true);
                SelectButton(bt_deutsch, false);
                break;
            case 1:
                SelectButton(bt_deutsch, true);
                SelectButton(bt_mathe, false);
                break;
        }
    }

    public void SetLK2(int i)
    {
        lk2 = i;

        // A physik or bio LK2 can't be dropped for astronomy, so its astro replacement button is
        // disabled.
        if (lk2 == 0)
        {
            bt_physik_astro.interactable = false;
        }

        if (lk2 == 1)
        {
            bt_bio_astro.interactable = false;
        }

        switch (i)
        {
            case 0:
                SelectButton(bt_physik, true);
                SelectButton(bt_english, false);
                SelectButton(bt_geschichte, false);
                SelectButton(bt_bio, false);
                break;
            case 1:
                SelectButton(bt_bio, true);
                SelectButton(bt_english, false);
                SelectButton(bt_geschichte, false);
                SelectButton(bt_physik, false);
                break;
            case 2:
                SelectButton(bt_geschichte, true);
                SelectButton(bt_english, false);
                SelectButton(bt_bio, false);
                SelectButton(bt_physik, false);
                break;
            case 3:
                SelectButton(bt_english, true);
                SelectButton(bt_geschichte, false);
                SelectButton(bt_bio, false);
                SelectButton(bt_physik, false);
                break;
        }
    }

    /// <summary>
    /// Toggles GK options by code: 0 musik, 1 kunst, 2 foreign language, 3 informatik, 4 astronomy;
    /// here a mark means the option is chosen.
    /// </summary>
    public void SetGK(int i)
    {
        switch (i)
        {
            case 0:
                is_musik = !is_musik;

                if (is_musik)
                {
                    SelectButton(bt_musik, true);
                }

                // Dropping musik forces kunst back on, so at least one arts course stays selected.
                // Example: with both on, SetGK(0) leaves musik off and kunst on; SetGK(1) then
                // turns kunst off and musik back on.
                if (!is_musik)
                {
                    SelectButton(bt_musik, false);

                    SelectButton(bt_kunst, true);
                    is_kunst = true;
                }
                break;
            case 1:
                is_kunst = !is_kunst;

                if (is_kunst)
                {
                    SelectButton(bt_kunst, true);
                }

                if (!is_kunst)
                {
                    SelectButton(bt_kunst, false);
                    SelectButton(bt_musik, true);
                    is_musik = true;
                }
                break;
            case 2:
                is_fremdsprache = !is_fremdsprache;

                if (is_fremdsprache)
                {
                    SelectButton(bt_fremdsprache, true);
                }

                if (!is_fremdsprache)
                {
                    SelectButton(bt_fremdsprache, false);
                }
                break;
            case 3:
                is_info = !is_info;

                if (is_info)
                {
                    bt_geo_info.interactable = true;
                    bt_grw_info.interactable = true;
                }

                // Without informatik nothing is dropped for it, so geo and GRW are restored and
                // their astro and language buttons are enabled again, the astro ones only while
                // astronomy is chosen.
                if (!is_info)
                {
                    bt_geo_info.interactable = false;
                    bt_grw_info.interactable = false;
                    is_geo = true;
                    is_grw = true;
                    bt_geo_astro.interactable = is_astro;
                    bt_grw_astro.interactable = is_astro;
                    bt_geo_sprachen.interactable = true;
                    bt_grw_sprachen.interactable = true;

                    SelectButton(bt_geo_info, false);
                    SelectButton(bt_grw_info, false);
                }

                break;
            case 4:
                is_astro = !is_astro;

                if (is_astro)
                {
                    // A geo or GRW already dropped for informatik stays disabled here, so one
                    // subject can't be dropped for two electives.
                    if (is_geo)
                    {
                        bt_geo_astro.interactable = true;
                    }

                    if (is_grw)
                    {
                        bt_grw_astro.interactable = true;
                    }

                    bt_physik_astro.interactable = true;
                    bt_bio_astro.interactable = true;
                    bt_chemie_astro.interactable = true;
                }

                if (!is_astro)
                {
                    // These reads must come before the resets below: a still-interactable astro
                    // button means that subject wasn't dropped for informatik, so it may be
                    // restored, while a disabled one keeps its informatik drop.
                    if (bt_geo_astro.interactable)
                    {
                        is_geo = true;
                    }
                    if (bt_grw_astro.interactable)
                    {
                        is_grw = true;
                    }

                    bt_geo_astro.interactable = false;
                    bt_grw_astro.interactable = false;
                    bt_physik_astro.interactable = false;
                    bt_bio_astro.interactable = false;
                    bt_chemie_astro.interactable = false;

                    // A physik or bio that is LK2 keeps its flag as it is; the others come back
                    // because astronomy no longer replaces anything.
                    if (lk2 != 0)
                    {
                        is_physik_as_gk = true;
                    }

                    if (lk2 != 1)
                    {
                        is_bio_as_gk = true;
                    }

                    is_chemie = true;

                    SelectButton(bt_geo_astro, false);
                    SelectButton(bt_grw_astro, false);
                    SelectButton(bt_physik_astro, false);
                    SelectButton(bt_chemie_astro, false);
                    SelectButton(bt_bio_astro, false);
                }

                break;
        }
    }

    /// <summary>
    /// Drops a subject to make room for an elective; the code picks the pair: 1 geo and 2 GRW for
    /// informatik, 3 physik, 5 bio, 6 chemie, 7 geo and 8 GRW for astronomy, 9 geo and 10 GRW for
    /// the foreign language. In these groups a marked button means that subject is dropped. Other
    /// codes do nothing.
    /// </summary>
    public void SetErsatz(int i)
    {
        switch (i)
        {
            case 1:
                // Only one of geo and GRW can go for informatik: dropping geo restores GRW, clears
                // its mark and disables geo's astro and language buttons so geo can't be dropped a
                // second time.
                if (is_info)
                {
                    is_geo = !is_geo;
                    if (!is_geo)
                    {
                        is_grw = true;
                        bt_grw_astro.interactable = is_astro;
                        bt_grw_sprachen.interactable = true;
                        SelectButton(bt_geo_info, true);
                        SelectButton(bt_grw_info, false);
                        bt_geo_astro.interactable = false;
                        bt_geo_sprachen.interactable = false;
                    }

                    // Taking geo back re-enables its other replacement buttons, the astro one only
                    // while astronomy is chosen.
                    if (is_geo)
                    {
                        SelectButton(bt_geo_info, false);
                        bt_geo_astro.interactable = is_astro;
                        bt_geo_sprachen.interactable = true;
                    }
                }

                break;
            case 2:
                if (is_info)
                {
                    is_grw = !is_grw;
                    if (!is_grw)
                    {
                        is_geo = true;
                        bt_geo_astro.interactable = is_astro;
                        bt_geo_sprachen.interactable = true;
                        // Mirror of the geo case, with GRW dropped and geo restored.
                        SelectButton(bt_grw_info, true);
                        SelectButton(bt_geo_info, false);
                        bt_grw_astro.interactable = false;
                        bt_grw_sprachen.interactable = false;
                    }

                    if (is_grw)
                    {
                        SelectButton(bt_grw_info, false);
                        SelectButton(bt_grw_astro, false);
                        bt_grw_astro.interactable = is_astro;
                        bt_grw_sprachen.interactable = true;
                    }
                    break;
                }

                break;
            case 3:
                // Skipped when physik is LK2 (code 0), since an LK subject can't be dropped.
                if (is_astro && lk2 != 0)
                {
                    is_physik_as_gk = !is_physik_as_gk;
                    // Dropping physik for astronomy restores bio and chemie, and restores geo and
                    // GRW only when their astro button is interactable, which excludes one already
                    // dropped for informatik. Afterwards physik holds the only astro mark.
                    if (!is_physik_as_gk)
                    {
                        is_bio_as_gk = true;
                        is_chemie = true;

                        if (bt_geo_astro.interactable)
                        {
                            is_geo = true;
                        }
                        if (bt_grw_astro.interactable)
                        {
                            is_grw = true;
                        }

                        SelectButton(bt_physik_astro, true);

                        SelectButton(bt_geo_astro, false);
                        SelectButton(bt_grw_astro, false);
                        SelectButton(bt_bio_astro, false);
                        SelectButton(bt_chemie_astro, false);
                    }

                    if (is_physik_as_gk)
                    {
                        SelectButton(bt_physik_astro, false);
                    }
                }

                break;
            case 5:
                if (is_astro && lk2 != 1)
                {
                    is_bio_as_gk = !is_bio_as_gk;
                    if (!is_bio_as_gk)
                    {
                        is_physik_as_gk = true;
                        is_chemie = true;

                        if (bt_geo_astro.interactable)
                        {
                            is_geo = true;
                        }
                        if (bt_grw_astro.interactable)
                        {
                            is_grw = true;
                        }

                        SelectButton(bt_bio_astro, true);

                        SelectButton(bt_geo_astro, false);
                        SelectButton(bt_grw_astro, false);
                        SelectButton(bt_physik_astro, false);
                        SelectButton(bt_chemie_astro, false);
                    }

                    if (is_bio_as_gk)
                    {
                        SelectButton(bt_bio_astro, false);
                    }
                }

                break;
            case 6:
                // Same pattern as physik and bio, with chemie as the dropped subject.
                is_chemie = !is_chemie;
                if (!is_chemie)
                {
                    is_bio_as_gk = true;
                    is_physik_as_gk = true;

                    if (bt_geo_astro.interactable)
                    {
                        is_geo = true;
                    }
                    if (bt_grw_astro.interactable)
                    {
                        is_grw = true;
                    }

                    SelectButton(bt_chemie_astro, true);

                    SelectButton(bt_geo_astro, false);
                    SelectButton(bt_grw_astro, false);
                    SelectButton(bt_bio_astro, false);
                    SelectButton(bt_physik_astro, false);
                }

                if (is_chemie)
                {
                    SelectButton(bt_chemie_astro, false);
                }

                break;
            case 7:
                if (is_astro)
                {
                    is_geo = !is_geo;
                    // Dropping geo for astronomy restores physik, bio and chemie outright, and
                    // restores GRW only when its astro button is interactable.
                    if (!is_geo)
                    {
                        is_bio_as_gk = true;
                        is_chemie = true;
                        is_physik_as_gk = true;

                        if (bt_grw_astro.interactable)
                        {
                            is_grw = true;
                        }

                        SelectButton(bt_geo_astro, true);

                        SelectButton(bt_physik_astro, false);
                        SelectButton(bt_grw_astro, false);
                        SelectButton(bt_bio_astro, false);
                        SelectButton(bt_chemie_astro, false);
                    }

                    if (is_geo)
                    {
                        SelectButton(bt_geo_astro, false);
                    }
                }

                break;
            case 8:
                if (is_astro)
                {
                    is_grw = !is_grw;
                    if (!is_grw)
                    {
                        is_bio_as_gk = true;
                        is_chemie = true;
                        is_physik_as_gk = true;
                        if (bt_geo_astro.interactable)
                        {
                            is_geo = true;
                        }

                        SelectButton(bt_grw_astro, true);

                        SelectButton(bt_physik_astro, false);
                        SelectButton(bt_geo_astro, false);
                        SelectButton(bt_bio_astro, false);
                        SelectButton(bt_chemie_astro, false);
                    }

                    if (is_grw)
                    {
                        SelectButton(bt_grw_astro, false);
                    }
                }

                break;
            case 9:
                // Language replacement applies only with the foreign language chosen and englisch
                // as LK2 (code 3).
                if (is_fremdsprache && lk2 == 3)
                {
                    print("test");
                    is_geo = !is_geo;
                    if (!is_geo)
                    {
                        SelectButton(bt_geo_sprachen, true);
                        SelectButton(bt_grw_sprachen, false);
                        // GRW is restored only if its language button is interactable, that is, if
                        // GRW wasn't dropped for informatik.
                        if (bt_grw_sprachen.interactable)
                        {
                            is_grw = true;
                        }
                    }

                    if (is_geo)
                    {
                        SelectButton(bt_geo_sprachen, false);
                    }
                }

                break;
            case 10:
                if (is_fremdsprache && lk2 == 3)
                {
                    is_grw = !is_grw;
                    if (!is_grw)
                    {
                        SelectButton(bt_grw_sprachen, true);
                        SelectButton(bt_geo_sprachen, false);
                        if (bt_geo_sprachen.interactable)
                        {
                            is_geo = true;
                        }
                    }

                    if (is_grw)
                    {
                        SelectButton(bt_grw_sprachen, false);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Radio group for the profile; codes follow Belegplan.Profil order: 0 nawi, 1 gewi, 2 küpro.
    /// </summary>
    public void SetProfil(int i)
    {
        profil = i;

        switch (i)
        {
            case 0:
                SelectButton(bt_nawi, true);
                SelectButton(bt_gewi, false);
                SelectButton(bt_kuepro, false);
                break;
            case 1:
                SelectButton(bt_gewi, true);
                SelectButton(bt_nawi, false);
                SelectButton(bt_kuepro, false);
                break;
            case 2:
                SelectButton(bt_kuepro, true);
                SelectButton(bt_gewi, false);
                SelectButton(bt_nawi, false);
                break;
        }
    }

    /// <summary>
    /// Radio group for the previous second language, later cast to Belegplan.Fremdsprache: 0
    /// französisch, 1 russisch, 2 latein.
    /// </summary>
    public void Set2Fremdsprache(int i)
    {
        bisherige_fremdsprache = i;

        switch (i)
        {
            case 0:
                SelectButton(bt_franzoesisch2, true);
                SelectButton(bt_russisch2, false);
                SelectButton(bt_latein2, false);
                break;
            case 1:
                SelectButton(bt_russisch2, true);
                SelectButton(bt_franzoesisch2, false);
                SelectButton(bt_latein2, false);
                break;
            case 2:
                SelectButton(bt_latein2, true);
                SelectButton(bt_franzoesisch2, false);
                SelectButton(bt_russisch2, false);
                break;
        }
    }

    /// <summary>
    /// Advances the screen flow by step code, but only 5 and 7 act. Step 5 shows the language
    /// replacement screen when englisch is LK2 and the foreign language was chosen, and the profile
    /// screen otherwise. All other codes do nothing.
    /// </summary>
    public void ContinueScreens(int i)
    {
        switch (i)
        {
            case 5:
                if (lk2 == 3 && is_fremdsprache)
                {
                    screen_ersatz_sprache.SetActive(true);
                    break;
                }

                screen_profil.SetActive(true);

                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 6:
                break;
            case 7:
                ShowBelegplan();
                break;
        }
    }

    public void ShowBelegplan()
    {
        // If both flags were false, musik_kunst would keep its last value, but SetGK's toggling
        // never leaves both false. Example: is_musik true and is_kunst false give 0, which
        // Belegplan reads as removing kunst.
        if (is_musik && !is_kunst)
        {
            musik_kunst = 0;
        }
        else if (is_kunst && !is_musik)
        {
            musik_kunst = 1;
        }
        else if (is_musik && is_kunst)
        {
            musik_kunst = 2;
        }

        // An LK subject must not also count as GK, so its flag is cleared before building;
        // getHours still returns 5 for it through its LK check.
        if (lk2 == 1)
        {
            is_bio_as_gk = false;
        }

        if (lk2 == 0)
        {
            is_physik_as_gk = false;
        }

        // Building the plan logs every choice through PrintAlleKurse.
        new Belegplan((Belegplan.LK1) lk1, (Belegplan.LK2) lk2, musik_kunst, is_info, is_grw, is_geo,
            is_astro, is_chemie, is_physik_as_gk, is_bio_as_gk, is_fremdsprache, bisherige_fremdsprache, profil);
        screen_schaubild_ende.SetActive(true);
    }

    private void SwitchButton(Button bt1, Button bt2)
    {
        bt1.interactable = false;
        bt2.interactable = true;
    }

    /// <summary>
    /// Shows selection by enabling child Image components named exactly img and leaves interactable
    /// untouched. GetComponentsInChildren also searches the button's own object and, by default,
    /// only active children.
    /// </summary>
    private void SelectButton(Button button, bool isActive)
    {
        var images = button.GetComponentsInChildren<Image>();

        foreach (var image in images)
        {
            if (image.name.Equals("img"))
            {
                image.enabled = isActive;
            }
        }
    }
}
