/*
 * Loads four JSON config files from StreamingAssets/Configs into nested dictionaries and answers
 * property lookups from them. LoadConfigs runs once per instance, guarded by IsInit. Each file
 * holds an array of entries, each with a key and a list of name/value properties, and is stored as
 * key to a map of property name to raw value. The getters look up an entry and then a property,
 * returning null when either is absent. The ingredient and artifact getters lowercase the entry
 * key first, and callers convert the raw objects themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using WyrmTale;

public class ConfigsData : GlobalSingletonBehaviour<ConfigsData>
{
    /// <summary>
    /// Set before any file is read, so a later call returns at once even if an earlier load threw
    /// partway through.
    /// </summary>
    public bool IsInit;

    private const string _fileConfigUpdates = "Objects.json";
    private const string _fileConfigCustomers = "Customers.json";
    private const string _fileConfigIngredients = "Ingredients.json";
    private const string _fileConfigArtifacts = "Artifacts.json";

    /// <summary>
    /// These are scratch out targets for the getters' TryGetValue. Each keeps the last entry looked
    /// up, or null after a miss.
    /// </summary>
    private Dictionary<string, object> objectProperties;
    private Dictionary<string, object> customersProperties;
    private Dictionary<string, object> ingredientsProperties;
    private Dictionary<string, object> artifactsProperties;

    /// <summary>
    /// Maps an entry key to its property map. ObjectUpgrade, for example, reads entry Key_2 for
    /// level 2.
    /// </summary>
    private Dictionary<string, Dictionary<string, object>> objectConfigs = new Dictionary<string, Dictionary<string, object>>();
    private Dictionary<string, Dictionary<string, object>> customersConfigs = new Dictionary<string, Dictionary<string, object>>();
    private Dictionary<string, Dictionary<string, object>> ingredientsConfigs = new Dictionary<string, Dictionary<string, object>>();
    private Dictionary<string, Dictionary<string, object>> artifactsConfigs = new Dictionary<string, Dictionary<string, object>>();

    public void LoadConfigs()
    {
        if (IsInit)
        {
            return;
        }
        IsInit = true;

        // Reads StreamingAssets/Configs/Objects.json as a file path. File.ReadAllText throws if
        // the file is absent.
        string serializedObjects = File.ReadAllText(String.Format("{0}/Configs/{1}", Application.streamingAssetsPath, _fileConfigUpdates));

        JSON objectsJSON = new JSON();
        objectsJSON.serialized = serializedObjects;

        // Expects a top-level "objects" array whose items have a "tag" string and a "properties"
        // array of name/value pairs.
        JSON[] objectsJSONArray = objectsJSON.ToArray<JSON>("objects");
        for (int i = 0; i < objectsJSONArray.Length; i++)
        {
            string nameObject = objectsJSONArray[i].ToString("tag");
            JSON[] objectParamsJSONArray = objectsJSONArray[i].ToArray<JSON>("properties");
            Dictionary<string, object> objectProps = new Dictionary<string, object>();

            for (int j = 0; j < objectParamsJSONArray.Length; j++)
            {
                string nameObjectProperty = objectParamsJSONArray[j].ToString("name");
                // The value stays as the parser's raw object, and callers such as Client and
                // Ingredient convert it.
                object valueObjectProperty = objectParamsJSONArray[j]["value"];
                // Dictionary.Add throws on a duplicate property name, and the Add below throws on
                // a duplicate tag. Either throw stops the remaining files from loading.
                objectProps.Add(nameObjectProperty, valueObjectProperty);
            }
            objectConfigs.Add(nameObject, objectProps);
        }
        // Customers.json uses the same layout under "customers", keyed by tags such as Client03.
        string serializedCustomers = File.ReadAllText(String.Format("{0}/Configs/{1}", Application.streamingAssetsPath, _fileConfigCustomers));

        JSON customersJSON = new JSON();
        customersJSON.serialized = serializedCustomers;

        JSON[] customersJSONArray = customersJSON.ToArray<JSON>("customers");
        for (int i = 0; i < customersJSONArray.Length; i++)
        {
            string nameObject = customersJSONArray[i].ToString("tag");
            JSON[] customerParamsJSONArray = customersJSONArray[i].ToArray<JSON>("properties");
            Dictionary<string, object> customerProps = new Dictionary<string, object>();

            for (int j = 0; j < customerParamsJSONArray.Length; j++)
            {
                string nameObjectProperty = customerParamsJSONArray[j].ToString("name");
                object valueObjectProperty = customerParamsJSONArray[j]["value"];
                customerProps.Add(nameObjectProperty, valueObjectProperty);
            }
            customersConfigs.Add(nameObject, customerProps);
        }

        string serializedIngredients = File.ReadAllText(String.Format("{0}/Configs/{1}", Application.streamingAssetsPath, _fileConfigIngredients));

        JSON ingredientsJSON = new JSON();
        ingredientsJSON.serialized = serializedIngredients;

        // Ingredient tags are stored as written, while GetIngredientPropertieValue lowercases its
        // query. As a result, only lowercase tags can be matched.
        JSON[] ingredientsJSONArray = ingredientsJSON.ToArray<JSON>("ingredients");
        for (int i = 0; i < ingredientsJSONArray.Length; i++)
        {
            string name = ingredientsJSONArray[i].ToString("tag");
            JSON[] ingredientParamsJSONArray = ingredientsJSONArray[i].ToArray<JSON>("properties");
            Dictionary<string, object> ingredientProps = new Dictionary<string, object>();

            for (int j = 0; j < ingredientParamsJSONArray.Length; j++)
            {
                string nameObjectProperty = ingredientParamsJSONArray[j].ToString("name");
                object valueObjectProperty = ingredientParamsJSONArray[j]["value"];
                ingredientProps.Add(nameObjectProperty, valueObjectProperty);
            }
            ingredientsConfigs.Add(name, ingredientProps);
        }

        string serializedArtifacts = File.ReadAllText(String.Format("{0}/Configs/{1}", Application.streamingAssetsPath, _fileConfigArtifacts));

        JSON artifactsJSON = new JSON();
        artifactsJSON.serialized = serializedArtifacts;

        JSON[] artifactsJSONArray = artifactsJSON.ToArray<JSON>("artifacts");
        for (int i = 0; i < artifactsJSONArray.Length; i++)
        {
            // Artifact entries are keyed by "name" rather than "tag". As with ingredients, lookups
            // lowercase the query.
            string name = artifactsJSONArray[i].ToString("name");
            JSON[] artifactParamsJSONArray = artifactsJSONArray[i].ToArray<JSON>("properties");
            Dictionary<string, object> artifactProps = new Dictionary<string, object>();

            for (int j = 0; j < artifactParamsJSONArray.Length; j++)
            {
                string nameObjectProperty = artifactParamsJSONArray[j].ToString("name");
                object valueObjectProperty = artifactParamsJSONArray[j]["value"];
                artifactProps.Add(nameObjectProperty, valueObjectProperty);
            }
            artifactsConfigs.Add(name, artifactProps);
        }
    }

    /// <summary>
    /// Returns null when the entry is missing. It also returns null when the entry exists but lacks
    /// the property, because TryGetValue leaves the out value null.
    /// </summary>
    public object GetObjectPropertieValue(string nameConfig, string nameProp)
    {
        if (objectConfigs.TryGetValue(nameConfig, out objectProperties))
        {
            object propertieValue;
            objectProperties.TryGetValue(nameProp, out propertieValue);
            return propertieValue;
        }
        return null;
    }

    public object GetCustomerPropertieValue(string nameConfig, string nameProp)
    {
        if (customersConfigs.TryGetValue(nameConfig, out customersProperties))
        {
            object propertieValue;
            customersProperties.TryGetValue(nameProp, out propertieValue);
            return propertieValue;
        }
        return null;
    }

    public object GetIngredientPropertieValue(string nameConfig, string nameProp)
    {
        // ToLower is called on the query, so a null nameConfig throws instead of returning null.
        if (ingredientsConfigs.TryGetValue(nameConfig.ToLower(), out ingredientsProperties))
        {
            object propertieValue;
            ingredientsProperties.TryGetValue(nameProp, out propertieValue);
            return propertieValue;
        }
        return null;
    }

    public object GetArtifactPropertieValue(string nameConfig, string nameProp)
    {
        if (artifactsConfigs.TryGetValue(nameConfig.ToLower(), out artifactsProperties))
        {
            object propertieValue;
            artifactsProperties.TryGetValue(nameProp, out propertieValue);
            return propertieValue;
        }
        return null;
    }
}
