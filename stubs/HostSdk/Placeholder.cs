namespace DXP { }
