/*
 * Gives out a random entry from a fixed array of first names by calling the array's GetRandom
 * extension method.
 */
using UnityEngine;

public static class Names
{

    public static string GetRandomName()
    {
        // Draws from the public nameList array below, so any change made to that array through the
        // field changes what can be returned.
        return nameList.GetRandom();
    }

    /// <summary>
    /// Plain strings with no weighting; each entry appears once in the list.
    /// </summary>
    public static string[] nameList = new string[]
    {
        "Brok",
        "Bryanty",
        "Julina",
        "Carly",
        "Emilie",
        "Dannel",
        "Stefan",
        "Christopher",
        "Stacey",
        "Betsey",
        "Mac",
        "Seumas",
        "Camille",
        "Lee",
        "Mason",
        "Woods",
        "Lloyd",
        "Tim",
        "John",
        "Tilly",
        "Lula",
        "Danny",
        "Margaretta",
        "Roderick",
        "Elysee",
        "Doy",
        "Nathan",
        "Robbert",
        "Thelma",
        "Stanislaus",
        "Evie",
        "Sherwynd",
        "Cobby",
        "Lyn",
        "Crin",
        "Janetta",
        "Gwyneth",
        "Allison",
        "Rube",
        "Lorraine",
        "Adelle",
        "Mohandis",
        "Brandtr",
        "Gibby",
        "Gael",
        "Roderich",
        "Maurene",
        "Sioux",
        "Carver",
        "Jeth",
        "Paolo",
        "Bernadene",
        "Kippy",
        "Adny",
        "Rob",
        "Marjorie",
        "Pete",
        "Ant",
        "Brier",
        "Clemens",
        "Latrena",
        "Bart",
        "Tommy",
        "Sully",
        "Rasia",
        "Kellie",
        "Butch",
        "Hersch",
        "Dixie",
        "Vickie",
        "Glennie",
        "Lorant",
        "Tomlin",
        "Lana",
        "Ellery",
        "Clementia",
        "Nathalia",
        "Tremain",
        "Nessy",
        "Baldwin",
        "Jamie",
        "Edgard",
        "Durante",
        "Suzy",
    };
}
