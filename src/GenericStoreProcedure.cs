using System;
using System.Data;

/// <summary>Calls a stored procedure with typed parameters.</summary>
public class GenericStoreProcedure
{
    public enum ParamDBType { Text, Integer }

    public enum ParamType { IN }

    /// <summary>Each parameter is Name|DBType|Size|Value|Direction; they are passed in order.</summary>
    public DataTable Procedure_String(string[] parameters, string procedure)
    {
        var values = new object[parameters.Length];
        var types = new DbType[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            string[] parts = parameters[i].Split('|');
            string value = string.Join("|", parts, 3, parts.Length - 4);
            bool integer = parts[1] == ParamDBType.Integer.ToString();
            types[i] = integer ? DbType.Int32 : DbType.String;
            values[i] = integer ? (object)Convert.ToInt32(value) : value;
        }
        return new GenericMethod().CallProcedure(procedure, values, types);
    }
}
