/*
 * Evaluates typed math expressions with NCalc after rewriting constants, implicit π products and
 * decimal commas, and supplies named functions (trig, roots, powers, logs, rounding, random
 * numbers, factorial, combinatorics) through an evaluation callback. Calculate is the entry point:
 * it rewrites the string, attaches the callback, evaluates, and wraps the value in a Result, which
 * parses the value's string form into int, float, double and decimal at once. The trig functions
 * read the shared static modeRadian flag set by SetMode, and Ans supplies the text substituted for
 * "ans". Any evaluation failure sets CalculationManager.errorInIF and yields a Result of 0.
 */
using NCalc;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class Calculator
{
    public static bool modeRadian;
    /// <summary>
    /// A null term returns a Result of 0 without touching the error flag; every other term passes
    /// through the rewrites below before NCalc sees it.
    /// </summary>
    public static Result Calculate(string term)
    {
        if (term == null)
        {
            return new Result(0);
        }
        // Lowercasing first lets "PI" and "Ans" match as well. The word boundaries make "e" match
        // only as a standalone word, not inside a longer name. The inserted numbers come from
        // ToString under the current culture and may contain a comma, which ToPoint below turns
        // into a point.
        term = Regex.Replace(term.ToLower().Replace("pi", Mathf.PI.ToString()), @"\be\b", Math.E.ToString()).Replace("ans", Ans.s);
        // A digit directly before π gets an explicit multiplication, so "2π" becomes "2*π" and
        // then 2 times the value of Mathf.PI.
        term = Regex.Replace(term, @"(\d)π", "$1*π").Replace("π", Mathf.PI.ToString());
        // Commas must become decimal points before semicolons become argument separators; in the
        // other order every separator would end up as a point. Example: "round(2,5;0)" becomes
        // "round(2.5;0)" and then "round(2.5,0)".
        term = ToPoint(term);
        term = term.Replace(";", ",");

        try
        {
            Expression e = new Expression(term);

            // Function names are compared exactly, and because the term was lowercased they arrive
            // in lowercase. No name appears in two lists, so at most one branch sets args.Result.
            // Each argument is evaluated and read back through Result(...).f, so the functions
            // work at float precision.
            e.EvaluateFunction += delegate (string name, FunctionArgs args)
            {
                if (Contains(name, "sin"))
                    args.Result = Sin(new Result(args.Parameters[0].Evaluate()).f, Calculator.modeRadian).d;
                if (Contains(name, "asin"))
                    args.Result = Asin(new Result(args.Parameters[0].Evaluate()).f, Calculator.modeRadian).d;
                if (Contains(name, "cos"))
                    args.Result = Cos(new Result(args.Parameters[0].Evaluate()).f, Calculator.modeRadian).d;
                if (Contains(name, "acos"))
                    args.Result = Acos(new Result(args.Parameters[0].Evaluate()).f, Calculator.modeRadian).d;
                if (Contains(name, "tan"))
                    args.Result = Tan(new Result(args.Parameters[0].Evaluate()).f, Calculator.modeRadian).d;
                if (Contains(name, "atan"))
                    args.Result = Atan(new Result(args.Parameters[0].Evaluate()).f, Calculator.modeRadian).d;
                if (Contains(name, "sqrt", "rt", "wurzel", "squareroot", "root", "√"))
                {
                    // One argument gives the square root. Two arguments give the n-th root as a
                    // power, so root(27;3) is 27^(1/3) = 3.
                    if (args.Parameters.Length == 1)
                        args.Result = Sqrt(new Result(args.Parameters[0].Evaluate()).f).d;
                    else
                        args.Result = Pow(new Result(args.Parameters[0].Evaluate()).f, 1 / new Result(args.Parameters[1].Evaluate()).f).d;
                }
                // Takes one argument and squares it: sq(4) = 16.
                if (Contains(name, "sq", "square", "quad", "quadtrat", "^"))
                    args.Result = Sq(new Result(args.Parameters[0].Evaluate()).f).d;
                if (Contains(name, "pow"))
                    args.Result = Pow(new Result(args.Parameters[0].Evaluate()).f, new Result(args.Parameters[1].Evaluate()).f).d;
                // The first argument is the base: log(2;8) calls Log(2, 8) and gives 3.
                if (Contains(name, "log"))
                    args.Result = Log(new Result(args.Parameters[0].Evaluate()).f, new Result(args.Parameters[1].Evaluate()).f).d;
                if (Contains(name, "round", "≈"))
                    args.Result = Round(new Result(args.Parameters[0].Evaluate()).f, new Result(args.Parameters[1].Evaluate()).i).d;
                if (Contains(name, "abs", "absolute"))
                    args.Result = Abs(new Result(args.Parameters[0].Evaluate()).f).d;
                // The arguments are passed in swapped order to Random(max, min). As a result,
                // rand(1;7) draws an integer from 1 to 6, because Next excludes its upper bound.
                if (Contains(name, "rand", "random", "rnd", "rndm", "zufall"))
                    args.Result = Random(new Result(args.Parameters[1].Evaluate()).i, new Result(args.Parameters[0].Evaluate()).i).d;
                // Integer arguments are read through Result.i; a value such as 4.5 fails int
                // parsing and becomes 0.
                if (Contains(name, "fac", "factorial"))
                    args.Result = Factorial(new Result(args.Parameters[0].Evaluate()).i).d;
                if (Contains(name, "ncr", "comb", "combination"))
                    args.Result = Combination(new Result(args.Parameters[0].Evaluate()).i, new Result(args.Parameters[1].Evaluate()).i).d;
                if (Contains(name, "npr", "perm", "permutation"))
                    args.Result = Permutation(new Result(args.Parameters[0].Evaluate()).i, new Result(args.Parameters[1].Evaluate()).i).d;
                // Logs every function call; args.Result stays empty when no branch matched.
                Debug.Log("Result: "+args.Result);
            };
            return new Result(e.Evaluate());
        }
        catch
        {
            // The flag is raised and 0 returned instead of rethrowing, so callers must check
            // CalculationManager.errorInIF to tell a failure from a real 0.
            CalculationManager.errorInIF = true;
            return new Result(0);
        }
    }

    /// <summary>
    /// Its string form s replaces every "ans" in later terms; it starts as 0.
    /// </summary>
    public static Result Ans = new Result(0);
    public static Result zwischenablage = new Result(0);
    
    /// <summary>
    /// Matches a exactly and case-sensitively against each candidate, so "asin" does not match
    /// "sin".
    /// </summary>
    public static bool Contains(string a, params string[] b)
    {
        return Array.Exists(b, x => x == a);
    }

    private static string Remove(string origin, params string[] strings)
    {
        foreach (var item in strings)
        {
            origin = origin.Replace(item, string.Empty);
        }
        return origin;
    }

    #region Formulas
    public static string ToPoint(string term)
    {
        return term.Replace(",", ".");
    }
    /// <summary>
    /// Stores the flag read by the trig callbacks and returns the new value.
    /// </summary>
    public static bool SetMode(bool radian)
    {
        return modeRadian = radian;
    }

    /// <summary>
    /// With radian false the angle is read in degrees and scaled by π/180, so Sin(30) gives 0.5;
    /// Cos and Tan follow the same rule.
    /// </summary>
    public static Result Sin(float angle, bool radian = false)
    {
        if (radian)
            return new Result(Math.Sin(angle));
        else
            return new Result(Math.Sin(angle * (Math.PI / 180)));
    }
    /// <summary>
    /// With radian false the inverse functions convert their radian output to degrees, so Asin(0.5)
    /// gives 30; Acos and Atan do likewise.
    /// </summary>
    public static Result Asin(float angle, bool radian = false)
    {
        if (radian)
            return new Result(Math.Asin(angle));
        else
            return new Result(Math.Asin(angle) * (180 / Math.PI));
    }

    public static Result Cos(float angle, bool radian = false)
    {
        if (radian)
            return new Result(Math.Cos(angle));
        else
            return new Result(Math.Cos(angle * (Math.PI / 180)));
    }
    public static Result Acos(float angle, bool radian = false)
    {
        if (radian)
            return new Result(Math.Acos(angle));
        else
            return new Result(Math.Acos(angle) * (180 / Math.PI));
    }
    public static Result Tan(float angle, bool radian = false)
    {
        if (radian)
            return new Result(Math.Tan(angle));
        else
            return new Result(Math.Tan(angle * (Math.PI / 180)));
    }
    public static Result Atan(float angle, bool radian = false)
    {

        if (radian)
            return new Result(Math.Atan(angle));
        else
            return new Result(Math.Atan(angle) * (180 / Math.PI));
    }

    public static Result Sqrt(float value)
    {
        return new Result(Math.Sqrt(value));
    }
    public static Result Pow(float value, float exponent)
    {
        return new Result(Math.Pow(value, exponent));
    }
    public static Result Sq(float value)
    {
        return new Result(value * value);
    }

    /// <summary>
    /// The argument order is base then value, the reverse of Math.Log(value, base): Log(10, 1000)
    /// gives 3.
    /// </summary>
    public static Result Log(float basis, float value)
    {
        return new Result(Math.Log(value, basis));

    }
    /// <summary>
    /// By default Math.Round rounds halves to the nearest even digit, so Round(2.5, 0) gives 2. A
    /// decimals value outside 0 to 15 makes it throw.
    /// </summary>
    public static Result Round(float value, int decimals)
    {
        return new Result(Math.Round(new Result(value).f, decimals));
    }
    public static Result Abs(float value)
    {
        return new Result(Math.Abs(value));
    }

    /// <summary>
    /// A new System.Random is created on every call. Next(min, max) excludes max and throws if min
    /// exceeds max. With ints false, the double is passed on as a string that Result parses again.
    /// </summary>
    public static Result Random(int max, int min = 0, bool ints = true)
    {
        System.Random r = new System.Random();
        if (ints)
            return new Result(r.Next(min, max));
        else
            return new Result(r.NextDouble().ToString());
    }
    #endregion

    #region Newtonsymbole
    /// <summary>
    /// A value of 0 or less skips the loop and returns 1; from 171 on, the double product becomes
    /// infinity.
    /// </summary>
    public static Result Factorial(int value)
    {
        double result = 1;
        for (int i = 1; i <= value; i++)
        {
            result *= i;
        }
        return new Result(result);
    }
    #region Combinatorics
    /// <summary>
    /// Computes n! / (r! · (n − r)!); for example, Combination(5, 2) = 120 / (2 · 6) = 10.
    /// </summary>
    public static Result Combination(int n, int r)
    {
        return new Result(Factorial(n).d / (Factorial(r).d * Factorial(n - r).d));
    }
    /// <summary>
    /// Computes n! / (n − r)!; for example, Permutation(5, 2) = 120 / 6 = 20.
    /// </summary>
    public static Result Permutation(int n, int r)
    {
        return new Result(Factorial(n).d / Factorial(n - r).d);
    }
    #endregion
    #endregion
}
public class Result
{

    public int i { get; set; }
    public float f { get; set; }

    public double d { get; set; }

    public decimal dec { get; set; }

    public string s { get; set; }
    public object o { get; set; }
    /// <summary>
    /// Each numeric form comes from parsing result.ToString() under the current culture, and a
    /// failed parse leaves 0. So Result(2.5) has i = 0 but f, d and dec = 2.5, while Result(7)
    /// fills all four with 7. A null argument throws at the first ToString.
    /// </summary>
    public Result(object result)
    {
        if (int.TryParse(result.ToString(), out int n))
            i = n;
        else
            i = 0;
        if (float.TryParse(result.ToString(), out float nf))
            f = nf;
        else
            f = 0;
        if (double.TryParse(result.ToString(), out double nd))
            d = nd;
        else
            d = 0;
        if (decimal.TryParse(result.ToString(), out decimal deci))
            dec = deci;
        else
            dec = 0;
        s = result.ToString();
        o = result;
    }
}
