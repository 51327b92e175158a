/*
 * Routes table reads and writes through two SimpleSQL managers: SelectDB maps a table name to the
 * user manager (player state) or the static manager (game data). GetTable and GetFieldById build
 * SELECT text and run Query<T> on the manager chosen by that name. HashWhere and HashFields build
 * the condition and column fragments for such text. InsertData, UpdateData and both Delete methods
 * write through the user manager. OnDestroy closes and disposes both managers, so both must be
 * assigned in the scene.
 */
using SimpleSQL;
using System.Collections.Generic;
using SQL.Tablas;
using UnityEngine;
using System;
using System.Reflection;

public class AccessDb : MonoBehaviour
{
    //DB externa
    public SimpleSQLManager dbManagerStatic;

    //DB interna
    public SimpleSQLManager dbManagerUser;     

    //DIccionario de tipo de consulta
    static Dictionary<string, int> tq;

    private void Awake()
    {
        
    }

    public SimpleSQLManager SelectDB(string tabName)
    {
        // Names must match exactly, since a string switch is case-sensitive. An unlisted name
        // returns null, and the Query call made on the result then throws.
        switch (tabName)
        {
            case "EnemyWaves":
            case "Kingdom":
            case "Objectives":
            case "Playerbuildings":
            case "Playercitizens":
            case "PlayerMounts":
            case "PlayerOptions":
                return dbManagerUser;
            case "Buildings":
            case "Citizens":
            case "KingdomEvents":
            case "Language":
            case "Rewards":
            case "Requirements":
            case "Skills":
                return dbManagerStatic;
            default:
                return null;
        }
    }

    public List<T> GetTable<T>(string tabName, string argsWhere = "") where T : new()
    {
        string consulta;
        List<T> lista = new List<T>();

        // A null or empty condition gives the unfiltered query, e.g. "Kingdom" becomes "SELECT *
        // FROM Kingdom".
        if (string.IsNullOrEmpty(argsWhere))
        {
            consulta = "SELECT * FROM " + tabName;
            
        }
        else
        {
         
            // argsWhere is appended as written, so it must be a complete condition such as
            // HashWhere output, e.g. "id = 3" gives "SELECT * FROM Kingdom WHERE id = 3".
            consulta = "SELECT * FROM " + tabName + " WHERE " + argsWhere;
        }

        // Any failure, including a null manager from an unknown name, is rethrown as a plain
        // Exception carrying only the query text, without the inner exception.
        try
        {
            lista = SelectDB(tabName).Query<T>(consulta);
        }
        catch (Exception)
        {
            throw new Exception("Error en la query: "+ consulta);
        }
        
        return lista;
    }

    public string GetFieldById<T>(string tabName, string field, int id ) where T : new()
    {
        string consulta;
        List<T> lista = new List<T>();

        // field must be both a column of tabName and a property of T, because the value is read
        // back from T by that name.
        consulta = "SELECT " + field + " FROM " + tabName + " WHERE id = " + id;

        lista = SelectDB(tabName).Query<T>(consulta);
        // When no row matches the id, this throws, and the message names the table.
        if (lista.Count > 0)
        {
            // The row holds only the selected column, read from its property of that name.
            return Convert.ToString(typeof(T).GetProperty(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(lista[0]));
        }else
        {
            throw new Exception("No existe la tabla: " + tabName);
        }
    }

    /*
    * @method HashWhere
    * @description recibe un array de strings que representa la clausula where y le da formato, 
    *              el array que se pasa tiene que ser el paso de un campo mas un valor 
    */
    public string HashWhere(params object[] args)
    {
        string result = " ";

        // An odd count logs and returns null rather than throwing. An empty array passes this
        // check, and the args[1] read below then throws.
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Db Error: args requires an even number of arguments!");
            return null;
        }

        int i = 0;

        // Strings are wrapped in single quotes with inner quotes doubled, and other values are
        // written through ToString. The caller's array is changed in place.
        if (args[1] is string)
        {
            args[1] = "'" + ((string)args[1]).Replace("'", "''") + "'";
        }
        
        // Each pair is written as "field value", so the operator belongs in the field string: ("id
        // =", 3, "name =", "it's") gives "id = 3 AND name = 'it''s'".
        result = string.Format("{0} {1}", args[0], args[1]) ;

        i += 2;

        // With four arguments, i starts at 2 and the loop runs once for the second pair.
        for (; i < args.Length - 1; i += 2) { 

            result += " AND ";

            if (args[i+1] is string)
            {
                args[i+1] = "'" + ((string)args[i+1]).Replace("'", "''") + "'";
            }

            result += string.Format("{0} {1}", args[i], args[i + 1]);
          
        }
        return result;
    }

    /*
     * @method HashFields
     * @description recibe un array de strings que representa las campos de una consulta y le da formato. en caso que no se le pase argumentos devuelve asteriscos. 
     *              
     */
    public string HashFields( params string[] args)
    {
        string result = " ";

        int i = 0;

        // ("id", "name") gives "id,name". No arguments give " * ".
        if (args.Length > 0)
        {
            result = string.Format("{0}", args[0]);
            i++;
            for (; i < args.Length; i++)
            {
                result += ",";
                result += args[i];
            }
        }else
        {
            result = " * "; 
        }
        
        return result;
    }


   public void InsertData(object data)
    {
        dbManagerUser.Insert(data);
    }

    public void UpdateData(object data)
    {

        dbManagerUser.UpdateTable(data);
    }

    public void DeleteBuilding(SQL.Tablas.Playerbuildings data)
    {
        dbManagerUser.Delete(data);
    }
    public void DeleteCitizen(SQL.Tablas.Playercitizens data )
    {
        dbManagerUser.Delete(data);
    }

    /// <summary>
    /// Both managers are closed and then disposed, so neither can be used once this object is
    /// destroyed.
    /// </summary>
    public void OnDestroy()
    {
        dbManagerUser.Close();
        dbManagerUser.Dispose();
        dbManagerStatic.Close();
        dbManagerStatic.Dispose();
    }

}
