/*
 * Evaluates arithmetic formulas in two steps. GetCalcStack strips spaces and turns an infix string
 * of + - * / and parentheses into a postfix token list by the shunting-yard method, skipping any
 * other character. Calc walks that list with an operand stack, parsing tokens that start with a
 * digit or dot as numbers and asking the supplied function for the value of named tokens.
 */
using System;
using System.Collections;
using UnityEngine;
public class CalcExpression
{
    public CalcExpression() { }

    public static ArrayList GetCalcStack(string expression)
    {

        ArrayList postOrderStack = new ArrayList();
        postOrderStack.Clear();

        string exp = expression.Replace(" ", string.Empty);

        ArrayList operatorStack = new ArrayList(); ;//use to contain math operator before order,temporary saved.
        while (exp.Length > 0)
        {
            char c = exp[0];
            // A token starts with a letter, digit or dot and runs on through letters, digits and
            // dots, so 2.5, .5 and a name like dmg2 each form one operand.
            if (char.IsLetter(c) || char.IsNumber(c) || c == '.')//operent
            {

                int i = 0;
                for (; i < exp.Length; i++)
                    if (!char.IsLetter(exp[i]) && !char.IsNumber(exp[i]) && exp[i] != '.') break;

                string operent = exp.Substring(0, i);
                exp = exp.Substring(i, exp.Length - i);

                postOrderStack.Add(operent);
            }
            else if (isMathOpertion(c))
            {
                string operatorTemp = exp.Substring(0, 1);

                // Push only when strictly higher than the top; otherwise first pop every stacked
                // operator of equal or higher priority, which keeps same-priority operators
                // left-associative: a-b-c becomes a b - c -, not a b c - -.
                if (operatorStack.Count == 0 ||
                   (operatorStack.Count > 0 && GetOperatorPriority(operatorTemp[0])
                    > GetOperatorPriority(((string)operatorStack[operatorStack.Count - 1])[0])))
                    operatorStack.Add(operatorTemp);//if it's first operent or it's bigger than pre,push to stack
                else
                {
                    for (int i = operatorStack.Count - 1; i >= 0; i--)
                    {
                        if (GetOperatorPriority(((string)operatorStack[i])[0])
                            >= GetOperatorPriority(operatorTemp[0]))//if there is a pre bigger than this or equal,post it
                        {
                            postOrderStack.Add(operatorStack[i]);
                            operatorStack.RemoveAt(i);
                        }
                        else break;
                    }
                    operatorStack.Add(operatorTemp);
                }
                // An operator as the last character ends the loop, leaving the remaining stack to
                // be flushed below.
                if (exp.Length > 1)
                    exp = exp.Substring(1, exp.Length - 1);
                else break;
            }
            else
			switch (c)
			{
			    case '('://1 
				operatorStack.Add(c.ToString());
				if (exp.Length > 1)
					exp = exp.Substring(1, exp.Length - 1);
				else
				    exp = string.Empty;
                break;
			case ')'://2
				// With no stacked operators an error is logged; without a matching '(' every
				// stacked operator is moved out.
				if (operatorStack.Count < 1) Debug.LogError("Error has no (");
				for (int i = operatorStack.Count - 1; i >= 0; i--)//2.1 post operent untill find (
				{
					if ((string)operatorStack[i] != "(")
					{
						postOrderStack.Add(operatorStack[i]);
						operatorStack.RemoveAt(i);
					}
					else//2.2 remove the (
					{
						operatorStack.RemoveAt(i);
						break;
					}
				}
				if (exp.Length > 1)
					exp = exp.Substring(1, exp.Length - 1);
				else
					exp = string.Empty;
                break;
			default://any other character, such as a tab, is skipped
				exp = exp.Substring(1, exp.Length - 1);
                break;
			}
        }        
        // Remaining operators leave from the top down, so a+2*3 yields a 2 3 * +.
        for (int i =operatorStack.Count-1;i>=0;i--)
            {
                postOrderStack.Add(operatorStack[i]);
                operatorStack.RemoveAt(i);
            }
        return postOrderStack;
    }
    static bool isMathOpertion(char c)
    {
        switch (c)
        {
			    case '+': return true;
			    case '-': return true;
			    case '*': return true;
			    case '/': return true;
			    default: return false;
        }
    }
    /// <summary>
    /// The '(' marker has priority 0, so any operator is pushed above it and popping stops at it.
    /// </summary>
    static int GetOperatorPriority(char c)
    {
        switch (c)
        {
			    case '+': return 1;
			    case '-': return 1;
			    case '*': return 2;
			    case '/': return 2;
			    default: return 0;
            
           }
    }


    public static float Calc(ArrayList expList, Func<string, float> func)
    {
        ArrayList opList = new ArrayList();

        for (int i = 0; i < expList.Count; i++)
        {
            string token = (string)expList[i];
            if (!isMathOpertion(token[0]))
            {
                float operant;

                // Tokens starting with a digit or dot are read as dotted numbers in any locale and
                // all others are resolved by func, so with a = 4 the list a 2 3 * + gives 4 + 6 = 10.
                if (char.IsNumber(token[0]) || token[0] == '.')
                    operant = float.Parse(token, System.Globalization.CultureInfo.InvariantCulture);
                else
                    operant = func(token);
                opList.Add(operant);
            }
            else
            {
                // With fewer than two operands for an operator, an error is logged and the first
                // stacked value is returned.
                if (opList.Count < 2)
                {
                    Debug.LogError("not enough operant");
                    return (float)opList[0];
                }

                // The deeper value is the left operand, which keeps subtraction and division in
                // written order; the second RemoveAt again targets the last item because the first
                // one shortened the list.
                float operant1 = (float)opList[opList.Count - 2];
                float operant2 = (float)opList[opList.Count - 1];

                opList.RemoveAt(opList.Count - 2);
                opList.RemoveAt(opList.Count - 1);

                opList.Add(calculate(operant1, operant2, token));
            }
        }

        return (float)opList[0];
    }

    static float calculate(float operand1, float operand2, String op)
    {
        switch (op)
        {
            case "*":
                operand1 *= operand2;
                break;
            case "/":
                operand1 /= operand2;
                break;
            case "+":
                operand1 += operand2;
                break;
            case "-":
                operand1 -= operand2;
                break;
        }
        // An unknown operator string leaves the left operand unchanged.
        return operand1;
    }
}
