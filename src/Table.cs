/*
 * Describes a table by tag and number, together with its clients, all set by the constructor.
 */
using System.Collections.Generic;

public class Table
{
    public string Tag { get; private set; }
    public int Number { get; private set; }

    public List<Client> Clients { get; private set; }

    public Table(string tag, int number, List<Client> clients)
    {
        Tag = tag;
        Number = number;
        Clients = clients;
    }
}
