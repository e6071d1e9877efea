using UnityEngine;


class Dreieck
{
    public enum HypotenusenSeite { a, b, c };

    #region Felder
    public float alpha { get; set; }
    public float beta { get; set; }
    public float gamma { get; set; }

    public float a { get; set; }
    public float b { get; set; }
    public float c { get; set; }
    public float q { get; set; }
    public float p { get; set; }
    public float h { get; set; }
    public float A { get; set; }
    public float u { get; set; }
    public HypotenusenSeite Hypotenuse { get; set; }
    #endregion


    public Dreieck CalculateRectangulareTriangle(Dreieck tri)
    {
        #region Felder
        #region Seiten und Winkel
        #region Catheten
        float cIndex = 0;
        float c1 = tri.q;
        float c2 = tri.p;
        #endregion
        #region Cosinus Katheten
        float cosKathetaIndex = 0;
        float cosKatheta2 = 0;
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
        float rightAngle = 90f;
        #endregion
        #endregion
        #region Indices
        Dreieck.HypotenusenSeite tmpIndex = tri.Hypotenuse;
        #endregion
        #endregion
        #region Calculation
        #region Indices Alignment
        switch (tmpIndex)
        {
            case Dreieck.HypotenusenSeite.a:
                cIndex = tri.a;
                cosKathetaIndex = tri.c;
                cosKatheta2 = tri.b;
                beta = tri.beta;
                alpha1 = tri.gamma;
                rightAngle = tri.alpha;
                break;
            case Dreieck.HypotenusenSeite.b:
                cIndex = tri.b;
                cosKathetaIndex = tri.a;
                cosKatheta2 = tri.c;
                beta = tri.gamma;
                alpha1 = tri.alpha;
                rightAngle = tri.beta;
                break;
            case Dreieck.HypotenusenSeite.c:
                cIndex = tri.c;
                cosKathetaIndex = tri.b;
                cosKatheta2 = tri.a;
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
        while (cIndex == 0 || c1 == 0 || c2 == 0 || cosKathetaIndex == 0 || cosKatheta2 == 0 || h == 0 || A == 0 || u == 0 || beta == 0 || alpha1 == 0 || rightAngle == 0)
        {
            if (count > 50)
                break;
            count++;
            try
            {
                #region Hypotenuse C
                if (cIndex == 0 && cosKathetaIndex != 0 && cosKatheta2 != 0)
                {
                    // Pythagoras a² + b² = c²
                    cIndex = Mathf.Sqrt(cosKathetaIndex * cosKathetaIndex + cosKatheta2 * cosKatheta2);
                }
                if (cIndex == 0 && cosKatheta2 != 0 && beta != 0)
                {
                    // Sinus
                    cIndex = cosKatheta2 / Calculator.Sin(beta, false).f;
                }
                if (cIndex == 0 && cosKathetaIndex != 0 && beta != 0)
                {
                    //Cosinus
                    cIndex = cosKathetaIndex / Calculator.Cos(beta, false).f;
                }
                if (cIndex == 0 && cosKathetaIndex != 0 && alpha1 != 0)
                {
                    //Sinus
                    cIndex = cosKathetaIndex / Calculator.Sin(alpha1, false).f;
                }
                if (cIndex == 0 && cosKatheta2 != 0 && alpha1 != 0)
                {
                    //Cosinus
                    cIndex = cosKatheta2 / Calculator.Cos(alpha1, false).f;
                }
                if (cIndex == 0 && A != 0 && h != 0)
                {
                    //Standard Math Formula
                    cIndex = (2 * A) / h;
                }
                if (cIndex == 0 && u != 0 && cosKathetaIndex != 0 && cosKatheta2 != 0)
                {
                    //From Definition
                    cIndex = u - cosKathetaIndex - cosKatheta2;
                }
                if (cIndex == 0 && c1 != 0 && cosKathetaIndex != 0)
                {
                    //Kathetensatzlehre
                    cIndex = (cosKathetaIndex * cosKathetaIndex) / c1;
                }
                if (cIndex == 0 && c2 != 0 && cosKatheta2 != 0)
                {
                    //Kathetensatzlehre
                    cIndex = (cosKatheta2 * cosKatheta2) / c2;
                }
                #endregion
                #region Katheta 1
                if (cosKathetaIndex == 0 && cIndex != 0 && cosKatheta2 != 0)
                {
                    // Pythagoras
                    cosKathetaIndex = Mathf.Sqrt(cIndex * cIndex - cosKatheta2 * cosKatheta2);
                }
                if (cosKathetaIndex == 0 && A != 0 && cosKatheta2 != 0)
                {
                    //Standard Math Formula
                    cosKathetaIndex = (2 * A) / cosKatheta2;
                }
                if (cosKathetaIndex == 0 && c1 != 0 && h != 0)
                {
                    //Pythagoras
                    cosKathetaIndex = Mathf.Sqrt(c1 * c1 + h * h);
                }
                if (cosKathetaIndex == 0 && cIndex != 0 && beta != 0)
                {
                    //Cosinus
                    cosKathetaIndex = Calculator.Cos(beta, false).f * cIndex;
                }
                if (cosKathetaIndex == 0 && cosKatheta2 != 0 && beta != 0)
                {
                    //Tangens
                    cosKathetaIndex = cosKatheta2 / Calculator.Tan(beta, false).f;
                }
                if (cosKathetaIndex == 0 && cIndex != 0 && alpha1 != 0)
                {
                    //Sinus
                    cosKathetaIndex = Calculator.Sin(alpha1, false).f * cIndex;
                }
                if (cosKathetaIndex == 0 && cosKatheta2 != 0 && alpha1 != 0)
                {
                    //Tangens
                    cosKathetaIndex = Calculator.Tan(alpha1, false).f * cosKatheta2;
                }
                if (cosKathetaIndex == 0 && u != 0 && cIndex != 0 && cosKatheta2 != 0)
                {
                    //From Definition
                    cosKathetaIndex = u - cIndex - cosKatheta2;
                }
                if (cosKathetaIndex == 0 && cIndex != 0 && c1 != 0)
                {
                    //Kathetensatzlehre
                    cosKathetaIndex = Mathf.Sqrt(cIndex * c1);
                }
                #endregion
                #region Katheta 2
                if (cosKatheta2 == 0 && cIndex != 0 && cosKathetaIndex != 0)
                {
                    //Pythagoras
                    cosKatheta2 = Mathf.Sqrt(cIndex * cIndex - cosKathetaIndex * cosKathetaIndex);
                }
                if (cosKatheta2 == 0 && A != 0 && cosKathetaIndex != 0)
                {
                    //Standard Math Formula
                    cosKatheta2 = (2 * A) / cosKathetaIndex;
                }
                if (cosKatheta2 == 0 && c2 != 0 && h != 0)
                {
                    //Pythagoras
                    cosKatheta2 = Mathf.Sqrt(c2 * c2 + h * h);
                }
                if (cosKatheta2 == 0 && cIndex != 0 && alpha1 != 0)
                {
                    //Cosinus
                    cosKatheta2 = Calculator.Cos(alpha1, false).f * cIndex;
                }
                if (cosKatheta2 == 0 && cosKathetaIndex != 0 && alpha1 != 0)
                {
                    //Tangens
                    cosKatheta2 = cosKathetaIndex / Calculator.Tan(alpha1, false).f;
                }
                if (cosKatheta2 == 0 && cIndex != 0 && beta != 0)
                {
                    //Sinus
                    cosKatheta2 = Calculator.Sin(beta, false).f * cIndex;
                }
                if (cosKatheta2 == 0 && cosKathetaIndex != 0 && beta != 0)
                {
                    //Tangens
                    cosKatheta2 = Calculator.Tan(beta, false).f * cosKathetaIndex;
                }
                if (cosKatheta2 == 0 && u != 0 && cIndex != 0 && cosKathetaIndex != 0)
                {
                    //From Definition
                    cosKatheta2 = u - cIndex - cosKathetaIndex;
                }
                if (cosKatheta2 == 0 && cIndex != 0 && c2 != 0)
                {
                    //Kathetensatzlehre
                    cosKatheta2 = Mathf.Sqrt(cIndex * c2);
                }
                #endregion
                #region Fläche A
                if (A == 0 && cIndex != 0 && h != 0)
                {
                    //Standard Math Formula
                    A = (cIndex * h) / 2;
                }
                if (A == 0 && cosKathetaIndex != 0 && cosKatheta2 != 0)
                {
                    //Standard Math Formula
                    A = (cosKathetaIndex * cosKatheta2) / 2;
                }
                #endregion
                #region Umfang U
                if (u == 0 && cosKathetaIndex != 0 && cosKatheta2 != 0 && cIndex != 0)
                {
                    //Standard Math Formula
                    u = cIndex + cosKathetaIndex + cosKatheta2;
                }
                #endregion
                #region Höhe auf C
                if (h == 0 && cIndex != 0 && A != 0)
                {
                    //Standard Math Formula
                    h = (2 * A) / cIndex;
                }
                if (h == 0 && cosKatheta2 != 0 && c2 != 0)
                {
                    //Pythagoras
                    h = Mathf.Sqrt(cosKatheta2 * cosKatheta2 - c2 * c2);
                }
                if (h == 0 && cosKathetaIndex != 0 && c1 != 0)
                {
                    //Pythagoras
                    h = Mathf.Sqrt(cosKathetaIndex * cosKathetaIndex - c1 * c1);
                }
                if (h == 0 && c1 != 0 && c2 != 0)
                {
                    //Höhensatz
                    h = Mathf.Sqrt(c1 * c2);
                }
                #endregion
                #region Katheten C
                #region C1
                if (c1 == 0 && cosKathetaIndex != 0 && h != 0)
                {
                    //Pythagoras
                    c1 = Mathf.Sqrt(cosKathetaIndex * cosKathetaIndex - h * h);
                }
                if (c1 == 0 && cIndex != 0 && c2 != 0)
                {
                    //From Definition
                    c1 = cIndex - c2;
                }
                if (c1 == 0 && h != 0 && c2 != 0)
                {
                    //Höhensatz
                    c1 = h * h / c2;
                }
                if (c1 == 0 && cosKathetaIndex != 0 && cIndex != 0)
                {
                    //Kathetensatzlehre
                    c1 = cosKathetaIndex * cosKathetaIndex / cIndex;
                }
                #endregion
                #region C2
                if (c2 == 0 && cosKatheta2 != 0 && h != 0)
                {
                    //Pythagoras
                    c2 = Mathf.Sqrt(cosKatheta2 * cosKatheta2 - h * h);
                }
                if (c2 == 0 && cIndex != 0 && c1 != 0)
                {
                    //From Definition
                    c2 = cIndex - c1;
                }
                if (c2 == 0 && h != 0 && c1 != 0)
                {
                    //Höhensatz
                    c2 = h * h / c1;
                }
                if (c2 == 0 && cosKatheta2 != 0 && cIndex != 0)
                {
                    //Kathetensatzlehre
                    c2 = cosKatheta2 * cosKatheta2 / cIndex;
                }
                #endregion
                #endregion
                #region Beta
                if (beta == 0 && alpha1 != 0)
                {
                    //Definition
                    beta = 90 - alpha1;
                }
                if (beta == 0 && cosKatheta2 != 0 && cIndex != 0)
                {
                    //Sinus
                    beta = Calculator.Asin(cosKatheta2 / cIndex, false).f;
                }
                if (beta == 0 && cosKathetaIndex != 0 && cIndex != 0)
                {
                    //Cosinus
                    beta = Calculator.Acos(cosKathetaIndex / cIndex, false).f;
                }
                if (beta == 0 && cosKatheta2 != 0 && cosKathetaIndex != 0)
                {
                    //Tangens
                    beta = Calculator.Atan(cosKatheta2 / cosKathetaIndex, false).f;
                }
                #endregion
                #region Alpha
                if (alpha1 == 0 && beta != 0)
                {
                    //Definition
                    alpha1 = 90 - beta;
                }
                if (alpha1 == 0 && cosKathetaIndex != 0 && cIndex != 0)
                {
                    //Sinus
                    alpha1 = Calculator.Asin(cosKathetaIndex / cIndex, false).f;
                }
                if (alpha1 == 0 && cosKatheta2 != 0 && cIndex != 0)
                {
                    //Cosinus
                    alpha1 = Calculator.Acos(cosKatheta2 / cIndex, false).f;
                }
                if (alpha1 == 0 && cosKathetaIndex != 0 && cosKatheta2 != 0)
                {
                    //Tangens
                    alpha1 = Calculator.Atan(cosKathetaIndex / cosKatheta2, false).f;
                }
                #endregion
                #region Right Angle
                if (rightAngle != 90)
                {
                    rightAngle = 90;
                }
                #endregion
            }
            catch (System.Exception e)
            {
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
        float finalc = 0;
        float finala = 0;
        float finalb = 0;
        float finalalpha = 0;
        float finalbeta = 0;
        float finalgamma = 0;
        switch (tmpIndex)
        {
            case Dreieck.HypotenusenSeite.c:
                finalc = cosKatheta2;
                finala = cosKathetaIndex;
                finalb = cIndex;
                finalalpha = beta;
                finalbeta = alpha1;
                finalgamma = rightAngle;
                break;
            case Dreieck.HypotenusenSeite.b:
                finalc = cosKathetaIndex;
                finala = cIndex;
                finalb = cosKatheta2;
                finalalpha = alpha1;
                finalbeta = rightAngle;
                finalgamma = beta;
                break;
            case Dreieck.HypotenusenSeite.a:
                finalc = cIndex;
                finala = cosKatheta2;
                finalb = cosKathetaIndex;
                finalalpha = rightAngle;
                finalbeta = beta;
                finalgamma = alpha1;
                break;
        }
        #endregion
        #endregion
        return new Dreieck
        {
            #region Assign Values
            #region Length
            a = finalc,
            b = finala,
            c = finalb,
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
            q = c1,
            p = c2,
            #endregion
            Hypotenuse = tmpIndex
            #endregion
        };
    }
}


class Kreis
{

    public float r { get; set; }
    public float d { get; set; }
    public float u { get; set; }
    public float A { get; set; }
    public float balpha { get; set; }
    public float Aalpha { get; set; }
    public float alpha { get; set; }
    public float x { get; set; }

    public Kreis CalculateCircle(Kreis cir)
    {
        r = cir.r; d = cir.d; u = cir.u; A = cir.A; balpha = cir.balpha; Aalpha = cir.Aalpha; alpha = cir.alpha; x = cir.x;
        int count = 0;
        while (r == 0 || d == 0 || u == 0 || A == 0 || balpha == 0 || Aalpha == 0 || alpha == 0 || x == 0)
        {
            if (count > 50)
                break;
            count++;
            try
            {
                if (r == 0)
                {
                    if (u != 0)
                        r = u / (2 * Mathf.PI);
                    if (d != 0)
                        r = d / 2;
                    if (balpha != 0 && alpha != 0)
                        r = (180 * balpha) / (alpha * Mathf.PI);
                    if (A != 0)
                        r = Mathf.Sqrt(A / Mathf.PI);
                    if (Aalpha != 0 && alpha != 0)
                        r = Mathf.Sqrt((360 * Aalpha) / (alpha * Mathf.PI));
                    if (Aalpha != 0 && balpha != 0)
                        r = (2 * Aalpha) / balpha;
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
