/*
 * Solves right triangles and circles from partial input by treating every 0 as unknown and
 * repeatedly applying geometric formulas until all values are nonzero or 51 passes have run. For
 * triangles, CalculateRectangulareTriangle first renames the sides and angles around the chosen
 * hypotenuse into a local hypotenuse, two legs and two acute angles. It solves in those terms and
 * then maps the results back onto a, b, c and alpha, beta, gamma. Angles are in degrees, computed
 * through Calculator's trig functions with radian false. An exception inside a pass is shown and
 * logged through ExceptionHandler, and the loop carries on with its next pass.
 */
using UnityEngine;


class Dreieck
{
    /// <summary>
    /// Names the side that is the hypotenuse; both switches in the solver key on it, and the angle
    /// opposite that side is forced to 90.
    /// </summary>
    public enum HypotenusenSeite { a, b, c };

    #region Felder
    /// <summary>
    /// Every field uses 0 to mean unknown; the solver fills only the zero fields and copies the
    /// rest through.
    /// </summary>
    public float alpha { get; set; }
    public float beta { get; set; }
    public float gamma { get; set; }

    public float a { get; set; }
    public float b { get; set; }
    public float c { get; set; }
    /// <summary>
    /// In the solver, q pairs with the leg kathete1 (kathete1² = hypotenuse · q) and p with
    /// kathete2, and h is tied to both by h² = q · p.
    /// </summary>
    public float q { get; set; }
    public float p { get; set; }
    public float h { get; set; }
    public float A { get; set; }
    public float u { get; set; }
    public HypotenusenSeite Hypotenuse { get; set; }
    #endregion


    /// <summary>
    /// Reads only its argument, not the instance it is called on, and returns a new Dreieck; tri
    /// itself is not changed. Example with c as hypotenuse, c = 5 and b = 3: the first pass gives a
    /// = 4, A = 6, u = 12, h = 2.4, q = 1.8, p = 3.2, about 53.13° opposite a, about 36.87°
    /// opposite b, and gamma = 90.
    /// </summary>
    public Dreieck CalculateRectangulareTriangle(Dreieck tri)
    {
        #region Felder
        #region Seiten und Winkel
        #region Hypotenuse und Hypotenusenabschnitte
        float hypotenuse = 0;
        float q = tri.q;
        float p = tri.p;
        #endregion
        #region Katheten
        float kathete1 = 0;
        float kathete2 = 0;
        #endregion
        #region Umfang und Fläche
        float h = tri.h;
        float A = tri.A;
        float u = tri.u;
        #endregion
        #region Beta / alpha
        float beta = 0;
        float alpha1 = 0;
        #endregion
        #region Winkel bei der Hypotenuse
        // Starts at 90 only for the switch's default path; each named case overwrites it from tri.
        float rightAngle = 90f;
        #endregion
        #endregion
        #region Indices
        Dreieck.HypotenusenSeite hypotenuseSide = tri.Hypotenuse;
        #endregion
        #endregion
        #region Calculation
        #region Indices Alignment
        // Each case renames the values so that beta is always the angle opposite kathete2 and
        // alpha1 the angle opposite kathete1; every formula below relies on this. With c as
        // hypotenuse: kathete1 = b, kathete2 = a, beta = tri.alpha (opposite a) and alpha1 =
        // tri.beta.
        switch (hypotenuseSide)
        {
            case Dreieck.HypotenusenSeite.a:
                hypotenuse = tri.a;
                kathete1 = tri.c;
                kathete2 = tri.b;
                beta = tri.beta;
                alpha1 = tri.gamma;
                rightAngle = tri.alpha;
                break;
            case Dreieck.HypotenusenSeite.b:
                hypotenuse = tri.b;
                kathete1 = tri.a;
                kathete2 = tri.c;
                beta = tri.gamma;
                alpha1 = tri.alpha;
                rightAngle = tri.beta;
                break;
            case Dreieck.HypotenusenSeite.c:
                hypotenuse = tri.c;
                kathete1 = tri.b;
                kathete2 = tri.a;
                beta = tri.alpha;
                alpha1 = tri.beta;
                rightAngle = tri.gamma;
                break;
            default:
                break;
        }
        #endregion
        #region Common Calculation
        int count = 0;
        // Runs until all eleven values are nonzero or count passes 50, at most 51 passes. A value
        // found late in one pass can feed an earlier formula on the next. If the input cannot fix
        // every value, all 51 passes run and the unresolved values stay 0.
        while (hypotenuse == 0 || q == 0 || p == 0 || kathete1 == 0 || kathete2 == 0 || h == 0 || A == 0 || u == 0 || beta == 0 || alpha1 == 0 || rightAngle == 0)
        {
            if (count > 50)
                break;
            count++;
            try
            {
                #region Hypotenuse C
                // Every formula in a block also tests that its target is still 0, so the first
                // applicable formula wins and the order sets priority. A formula that yields
                // exactly 0 leaves the value unknown.
                if (hypotenuse == 0 && kathete1 != 0 && kathete2 != 0)
                {
                    // Pythagoras a² + b² = c²
                    hypotenuse = Mathf.Sqrt(kathete1 * kathete1 + kathete2 * kathete2);
                }
                // beta lies opposite kathete2, so sin(beta) = kathete2 / hypotenuse; the angle is
                // passed in degrees.
                if (hypotenuse == 0 && kathete2 != 0 && beta != 0)
                {
                    // Sinus
                    hypotenuse = kathete2 / Calculator.Sin(beta, false).f;
                }
                // kathete1 is the leg adjacent to beta, so cos(beta) = kathete1 / hypotenuse.
                if (hypotenuse == 0 && kathete1 != 0 && beta != 0)
                {
                    //Cosinus
                    hypotenuse = kathete1 / Calculator.Cos(beta, false).f;
                }
                // alpha1 lies opposite kathete1, so the roles of the legs swap compared with beta.
                if (hypotenuse == 0 && kathete1 != 0 && alpha1 != 0)
                {
                    //Sinus
                    hypotenuse = kathete1 / Calculator.Sin(alpha1, false).f;
                }
                if (hypotenuse == 0 && kathete2 != 0 && alpha1 != 0)
                {
                    //Cosinus
                    hypotenuse = kathete2 / Calculator.Cos(alpha1, false).f;
                }
                // The area equals hypotenuse · h / 2, with h the height on the hypotenuse.
                if (hypotenuse == 0 && A != 0 && h != 0)
                {
                    //Standard Math Formula
                    hypotenuse = (2 * A) / h;
                }
                if (hypotenuse == 0 && u != 0 && kathete1 != 0 && kathete2 != 0)
                {
                    //From Definition
                    hypotenuse = u - kathete1 - kathete2;
                }
                // Uses kathete1² = hypotenuse · q; for example, 3² / 1.8 = 5.
                if (hypotenuse == 0 && q != 0 && kathete1 != 0)
                {
                    //Kathetensatzlehre
                    hypotenuse = (kathete1 * kathete1) / q;
                }
                if (hypotenuse == 0 && p != 0 && kathete2 != 0)
                {
                    //Kathetensatzlehre
                    hypotenuse = (kathete2 * kathete2) / p;
                }
                #endregion
                #region Katheta 1
                if (kathete1 == 0 && hypotenuse != 0 && kathete2 != 0)
                {
                    // Pythagoras
                    kathete1 = Mathf.Sqrt(hypotenuse * hypotenuse - kathete2 * kathete2);
                }
                if (kathete1 == 0 && A != 0 && kathete2 != 0)
                {
                    //Standard Math Formula
                    kathete1 = (2 * A) / kathete2;
                }
                // q and h are the legs of the smaller right triangle whose hypotenuse is kathete1;
                // for example, sqrt(1.8² + 2.4²) = 3.
                if (kathete1 == 0 && q != 0 && h != 0)
                {
                    //Pythagoras
                    kathete1 = Mathf.Sqrt(q * q + h * h);
                }
                if (kathete1 == 0 && hypotenuse != 0 && beta != 0)
                {
                    //Cosinus
                    kathete1 = Calculator.Cos(beta, false).f * hypotenuse;
                }
                // Solves tan(beta) = kathete2 / kathete1 for kathete1.
                if (kathete1 == 0 && kathete2 != 0 && beta != 0)
                {
                    //Tangens
                    kathete1 = kathete2 / Calculator.Tan(beta, false).f;
                }
                if (kathete1 == 0 && hypotenuse != 0 && alpha1 != 0)
                {
                    //Sinus
                    kathete1 = Calculator.Sin(alpha1, false).f * hypotenuse;
                }
                // Solves tan(alpha1) = kathete1 / kathete2 for kathete1.
                if (kathete1 == 0 && kathete2 != 0 && alpha1 != 0)
                {
                    //Tangens
                    kathete1 = Calculator.Tan(alpha1, false).f * kathete2;
                }
                if (kathete1 == 0 && u != 0 && hypotenuse != 0 && kathete2 != 0)
                {
                    //From Definition
                    kathete1 = u - hypotenuse - kathete2;
                }
                if (kathete1 == 0 && hypotenuse != 0 && q != 0)
                {
                    //Kathetensatzlehre
                    kathete1 = Mathf.Sqrt(hypotenuse * q);
                }
                #endregion
                #region Katheta 2
                if (kathete2 == 0 && hypotenuse != 0 && kathete1 != 0)
                {
                    //Pythagoras
                    kathete2 = Mathf.Sqrt(hypotenuse * hypotenuse - kathete1 * kathete1);
                }
                if (kathete2 == 0 && A != 0 && kathete1 != 0)
                {
                    //Standard Math Formula
                    kathete2 = (2 * A) / kathete1;
                }
                // Mirrors the kathete1 case: p and h are the legs of the smaller triangle on
                // kathete2, so sqrt(3.2² + 2.4²) = 4.
                if (kathete2 == 0 && p != 0 && h != 0)
                {
                    //Pythagoras
                    kathete2 = Mathf.Sqrt(p * p + h * h);
                }
                if (kathete2 == 0 && hypotenuse != 0 && alpha1 != 0)
                {
                    //Cosinus
                    kathete2 = Calculator.Cos(alpha1, false).f * hypotenuse;
                }
                if (kathete2 == 0 && kathete1 != 0 && alpha1 != 0)
                {
                    //Tangens
                    kathete2 = kathete1 / Calculator.Tan(alpha1, false).f;
                }
                if (kathete2 == 0 && hypotenuse != 0 && beta != 0)
                {
                    //Sinus
                    kathete2 = Calculator.Sin(beta, false).f * hypotenuse;
                }
                if (kathete2 == 0 && kathete1 != 0 && beta != 0)
                {
                    //Tangens
                    kathete2 = Calculator.Tan(beta, false).f * kathete1;
                }
                if (kathete2 == 0 && u != 0 && hypotenuse != 0 && kathete1 != 0)
                {
                    //From Definition
                    kathete2 = u - hypotenuse - kathete1;
                }
                if (kathete2 == 0 && hypotenuse != 0 && p != 0)
                {
                    //Kathetensatzlehre
                    kathete2 = Mathf.Sqrt(hypotenuse * p);
                }
                #endregion
                #region Fläche A
                if (A == 0 && hypotenuse != 0 && h != 0)
                {
                    //Standard Math Formula
                    A = (hypotenuse * h) / 2;
                }
                if (A == 0 && kathete1 != 0 && kathete2 != 0)
                {
                    //Standard Math Formula
                    A = (kathete1 * kathete2) / 2;
                }
                #endregion
                #region Umfang U
                // The perimeter needs all three sides, so it waits until the hypotenuse and both
                // legs are known.
                if (u == 0 && kathete1 != 0 && kathete2 != 0 && hypotenuse != 0)
                {
                    //Standard Math Formula
                    u = hypotenuse + kathete1 + kathete2;
                }
                #endregion
                #region Höhe auf C
                if (h == 0 && hypotenuse != 0 && A != 0)
                {
                    //Standard Math Formula
                    h = (2 * A) / hypotenuse;
                }
                // If the inputs disagree and the radicand is negative, Mathf.Sqrt returns NaN. NaN
                // is not 0, so it then counts as known and spreads into the values derived from
                // it.
                if (h == 0 && kathete2 != 0 && p != 0)
                {
                    //Pythagoras
                    h = Mathf.Sqrt(kathete2 * kathete2 - p * p);
                }
                if (h == 0 && kathete1 != 0 && q != 0)
                {
                    //Pythagoras
                    h = Mathf.Sqrt(kathete1 * kathete1 - q * q);
                }
                // Uses h² = q · p; for example, sqrt(1.8 · 3.2) = 2.4.
                if (h == 0 && q != 0 && p != 0)
                {
                    //Höhensatz
                    h = Mathf.Sqrt(q * p);
                }
                #endregion
                #region Hypotenusenabschnitte
                #region q
                if (q == 0 && kathete1 != 0 && h != 0)
                {
                    //Pythagoras
                    q = Mathf.Sqrt(kathete1 * kathete1 - h * h);
                }
                // q and p together make up the hypotenuse, so either one follows from the other.
                if (q == 0 && hypotenuse != 0 && p != 0)
                {
                    //From Definition
                    q = hypotenuse - p;
                }
                if (q == 0 && h != 0 && p != 0)
                {
                    //Höhensatz
                    q = h * h / p;
                }
                // Computes kathete1² / hypotenuse; for example, 9 / 5 = 1.8.
                if (q == 0 && kathete1 != 0 && hypotenuse != 0)
                {
                    //Kathetensatzlehre
                    q = kathete1 * kathete1 / hypotenuse;
                }
                #endregion
                #region p
                if (p == 0 && kathete2 != 0 && h != 0)
                {
                    //Pythagoras
                    p = Mathf.Sqrt(kathete2 * kathete2 - h * h);
                }
                if (p == 0 && hypotenuse != 0 && q != 0)
                {
                    //From Definition
                    p = hypotenuse - q;
                }
                if (p == 0 && h != 0 && q != 0)
                {
                    //Höhensatz
                    p = h * h / q;
                }
                // Computes kathete2² / hypotenuse; for example, 16 / 5 = 3.2.
                if (p == 0 && kathete2 != 0 && hypotenuse != 0)
                {
                    //Kathetensatzlehre
                    p = kathete2 * kathete2 / hypotenuse;
                }
                #endregion
                #endregion
                #region Beta
                // The two acute angles add up to 90, so one known angle gives the other at once.
                if (beta == 0 && alpha1 != 0)
                {
                    //Definition
                    beta = 90 - alpha1;
                }
                // Calculator.Asin with radian false returns degrees; for example, Asin(4 / 5) ≈
                // 53.13.
                if (beta == 0 && kathete2 != 0 && hypotenuse != 0)
                {
                    //Sinus
                    beta = Calculator.Asin(kathete2 / hypotenuse, false).f;
                }
                if (beta == 0 && kathete1 != 0 && hypotenuse != 0)
                {
                    //Cosinus
                    beta = Calculator.Acos(kathete1 / hypotenuse, false).f;
                }
                // Takes the Atan of the opposite leg over the adjacent leg, again in degrees.
                if (beta == 0 && kathete2 != 0 && kathete1 != 0)
                {
                    //Tangens
                    beta = Calculator.Atan(kathete2 / kathete1, false).f;
                }
                #endregion
                #region Alpha
                if (alpha1 == 0 && beta != 0)
                {
                    //Definition
                    alpha1 = 90 - beta;
                }
                if (alpha1 == 0 && kathete1 != 0 && hypotenuse != 0)
                {
                    //Sinus
                    alpha1 = Calculator.Asin(kathete1 / hypotenuse, false).f;
                }
                if (alpha1 == 0 && kathete2 != 0 && hypotenuse != 0)
                {
                    //Cosinus
                    alpha1 = Calculator.Acos(kathete2 / hypotenuse, false).f;
                }
                if (alpha1 == 0 && kathete1 != 0 && kathete2 != 0)
                {
                    //Tangens
                    alpha1 = Calculator.Atan(kathete1 / kathete2, false).f;
                }
                #endregion
                #region Right Angle
                // The angle at the hypotenuse side is set to 90 on every pass, so any other input
                // value for it is replaced.
                if (rightAngle != 90)
                {
                    rightAngle = 90;
                }
                #endregion
            }
            catch (System.Exception e)
            {
                // After an error is shown and logged, the loop continues with its next pass, so an
                // error that recurs is reported once per pass, up to 51 times. Float division by
                // zero does not throw; it gives infinity or NaN.
                ExceptionData data = new ExceptionData {
                    exceptionMessage = e.Message,
                    exceptionStackTrace = e.StackTrace,
                    infoTitle = "Error while calculating Triangle"
                };
                ExceptionHandler.ShowErrorScreen(data);
                ExceptionHandler.ThrowLogError(data);
            }
        }
        #endregion
        #region Recompose Stuff
        float finala = 0;
        float finalb = 0;
        float finalc = 0;
        float finalalpha = 0;
        float finalbeta = 0;
        float finalgamma = 0;
        // Reverses the first switch: each local value returns to the side or angle it was taken
        // from.
        switch (hypotenuseSide)
        {
            case Dreieck.HypotenusenSeite.c:
                finala = kathete2;
                finalb = kathete1;
                finalc = hypotenuse;
                finalalpha = beta;
                finalbeta = alpha1;
                finalgamma = rightAngle;
                break;
            case Dreieck.HypotenusenSeite.b:
                finala = kathete1;
                finalb = hypotenuse;
                finalc = kathete2;
                finalalpha = alpha1;
                finalbeta = rightAngle;
                finalgamma = beta;
                break;
            case Dreieck.HypotenusenSeite.a:
                finala = hypotenuse;
                finalb = kathete2;
                finalc = kathete1;
                finalalpha = rightAngle;
                finalbeta = beta;
                finalgamma = alpha1;
                break;
        }
        #endregion
        #endregion
        // Here A, u, h, q and p are the solved locals, not the receiver's properties; Hypotenuse
        // keeps the input choice.
        return new Dreieck
        {
            #region Assign Values
            #region Length
            a = finala,
            b = finalb,
            c = finalc,
            #endregion
            #region Angles
            alpha = finalalpha,
            beta = finalbeta,
            gamma = finalgamma,
            #endregion
            #region Field
            A = A,
            u = u,
            h = h,
            q = q,
            p = p,
            #endregion
            Hypotenuse = hypotenuseSide
            #endregion
        };
    }
}


/// <summary>
/// Holds circle and sector values; CalculateCircle fills the zero ones from the others.
/// </summary>
class Kreis
{

    public float r { get; set; }
    public float d { get; set; }
    public float u { get; set; }
    public float A { get; set; }
    /// <summary>
    /// In the formulas below, balpha is the arc length for the central angle alpha in degrees,
    /// Aalpha is the sector area, and x is balpha divided by r.
    /// </summary>
    public float balpha { get; set; }
    public float Aalpha { get; set; }
    public float alpha { get; set; }
    public float x { get; set; }

    /// <summary>
    /// Unlike the triangle solver, this copies cir's values into the receiver's own properties and
    /// works on them, so the receiver also ends up holding the solved values; a new Kreis with them
    /// is returned. Example: r = 2 and alpha = 90 give, in one pass, d = 4, u ≈ 12.566, A ≈ 12.566,
    /// balpha ≈ 3.1416, Aalpha ≈ 3.1416 and x ≈ 1.5708.
    /// </summary>
    public Kreis CalculateCircle(Kreis cir)
    {
        r = cir.r; d = cir.d; u = cir.u; A = cir.A; balpha = cir.balpha; Aalpha = cir.Aalpha; alpha = cir.alpha; x = cir.x;
        int count = 0;
        // Stops when all eight values are nonzero or after 51 passes. If none of alpha, balpha,
        // Aalpha and x is given, they stay 0 and all passes run.
        while (r == 0 || d == 0 || u == 0 || A == 0 || balpha == 0 || Aalpha == 0 || alpha == 0 || x == 0)
        {
            if (count > 50)
                break;
            count++;
            try
            {
                // The radius formulas are not guarded against each other, so when several apply
                // the last one wins. For example, u = 10 and d = 4 first give r ≈ 1.59 from u,
                // then r = 2 from d.
                if (r == 0)
                {
                    if (u != 0)
                        r = u / (2 * Mathf.PI);
                    if (d != 0)
                        r = d / 2;
                    // Solves the arc length balpha = r · π · alpha / 180 for r.
                    if (balpha != 0 && alpha != 0)
                        r = (180 * balpha) / (alpha * Mathf.PI);
                    if (A != 0)
                        r = Mathf.Sqrt(A / Mathf.PI);
                    // Solves the sector area Aalpha = π · r² · alpha / 360 for r.
                    if (Aalpha != 0 && alpha != 0)
                        r = Mathf.Sqrt((360 * Aalpha) / (alpha * Mathf.PI));
                    // Solves Aalpha = balpha · r / 2 for r.
                    if (Aalpha != 0 && balpha != 0)
                        r = (2 * Aalpha) / balpha;
                    // Since balpha = x · r, r = balpha / x.
                    if (x != 0 && balpha != 0)
                        r = balpha / x;
                }
                if (d == 0 && r != 0)
                {
                    d = 2 * r;
                }
                if (u == 0 && r != 0)
                {
                    u = 2 * Mathf.PI * r;
                }
                if (u == 0 && d != 0)
                {
                    u = Mathf.PI * r;
                }
                if (A == 0 && r != 0)
                {
                    A = Mathf.PI * r * r;
                }
                // Arc length from the angle in degrees: r = 2 and alpha = 90 give π.
                if (balpha == 0 && r != 0 && alpha != 0)
                {
                    balpha = r * (Mathf.PI * alpha) / 180;
                }
                if (balpha == 0 && r != 0 && x != 0)
                {
                    balpha = x * r;
                }
                if (alpha == 0 && Aalpha == 0 && balpha == 0)
                {
                    balpha = 0;
                }
                // Sector area from the arc: balpha · r / 2.
                if (Aalpha == 0 && balpha != 0 && r != 0)
                {
                    Aalpha = (balpha * r) / 2;
                }
                if (Aalpha == 0 && r != 0 && alpha != 0)
                {
                    Aalpha = Mathf.PI * r * r * (alpha / 360);
                }
                if (alpha == 0 && Aalpha == 0 && balpha == 0)
                {
                    Aalpha = 0;
                }
                // Inverts the arc formula, giving alpha in degrees.
                if (alpha == 0 && balpha != 0 && r != 0)
                {
                    alpha = (180 * balpha) / (r * Mathf.PI);
                }
                if (alpha == 0 && Aalpha != 0 && r != 0)
                {
                    alpha = 360 * Aalpha / (Mathf.PI * r * r);
                }
                if (alpha == 0 && Aalpha == 0 && balpha == 0)
                {
                    alpha = 0;
                }
                // Computes x = balpha / r, for example π / 2 for r = 2 and alpha = 90.
                if (x == 0 && balpha != 0 && r != 0)
                {
                    x = balpha / r;
                }
                if (x == 0 && balpha == 0 && r == 0)
                {
                    x = 0;
                }
            }
            catch (System.Exception e)
            {
                // As in the triangle solver, the error is shown and logged and the loop continues
                // with its next pass.
                ExceptionData data = new ExceptionData {
                    exceptionMessage = e.Message,
                    exceptionStackTrace = e.StackTrace,
                    infoTitle = "Error while calculating Circle"
                };
                ExceptionHandler.ShowErrorScreen(data);
                ExceptionHandler.ThrowLogError(data);
            }
        }

        return new Kreis {
            r = r,
            d = d,
            u = u,
            A = A,
            balpha = balpha,
            Aalpha = Aalpha,
            alpha = alpha,
            x = x
        };
    }
}
