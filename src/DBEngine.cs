/// <summary>Deletes through the data layer, on the given connection string or, when empty, the default one.</summary>
public class DBEngine
{
    readonly GenericMethod oGenericMethod;

    public DBEngine(string connectionString)
    {
        oGenericMethod = connectionString == string.Empty ? new GenericMethod() : new GenericMethod(connectionString);
    }

    public int DeleteValue(string table, string condition)
    {
        return oGenericMethod.Delete_Table(table, condition);
    }
}
