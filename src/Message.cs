/*
 * Message box callback signature and the MetaOp operator flags.
 */
using UnityEngine;

public delegate void MessageBoxCallback(string btnName, string outParam, int btnIndex);

public enum MetaOp
{
    None = 0, 
    Add  = 1,
    Sub  = 2, 
    Mul  = 4, 
    Div  = 8, 
    Eq   = 16,
    Neg  = 32,
    /// <summary>
    /// ALL is 63: every flag except None.
    /// </summary>
    ALL  = (Add | Sub | Mul | Div | Eq | Neg),
}
