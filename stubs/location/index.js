// Stand-in for the public IP-location web API (loopback only).
// Answers every GET with {"ip": <caller address>}; no country (unknown for loopback).
require('http').createServer((req, res) => {
  const ip = (req.socket.remoteAddress || '').replace(/^::ffff:/, '');
  res.writeHead(req.method === 'GET' ? 200 : 405, { 'Content-Type': 'application/json' });
  res.end(req.method === 'GET' ? JSON.stringify({ ip }) : '{}');
}).listen(1338, '127.0.0.1');
