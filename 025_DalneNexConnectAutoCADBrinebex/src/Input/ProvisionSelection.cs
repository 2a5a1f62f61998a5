/*
 * Result of a provision pick: on success it holds a list of provisions, otherwise a flag marks it
 * cancelled or invalid, and in those two cases Provisions stays null.
 */
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

public class ProvisionSelection
{
    public ProvisionSelection() => IsValid = true;

    public static ProvisionSelection Cancelled => new ProvisionSelection { IsCancelled = true };

    public static ProvisionSelection Invalid => new ProvisionSelection { IsValid = false };

    public List<Provision> Provisions { get; set; }

    public bool IsValid { get; private set; }

    public bool IsCancelled { get; internal set; }
}
